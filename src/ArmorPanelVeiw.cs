using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using UnityEngine;

/// <summary>
/// Show the information about armor panel.
/// </summary>
public class ArmorPanelVeiw : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Max armor.
    /// </summary>
    public const float ArmorMax = 3000f;

    /// <summary>
    /// Save the Price information.
    /// </summary>
    public UILabel Price;

    /// <summary>
    /// Sprite.
    /// </summary>
    public UISprite PriceSprite;

    /// <summary>
    /// Save the Title information.
    /// </summary>
    public UILabel Name;

    /// <summary>
    /// Save the icon information.
    /// </summary>
    public UISprite Icon;

    /// <summary>
    /// Save the the description information.
    /// </summary>
    public UILabel Description;

    /// <summary>
    /// Save the the armo information.
    /// </summary>
    public UILabel ArmorLabel;

    /// <summary>
    /// Save the armo information.
    /// </summary>
    public UISliderNG ArmorProgressBar;

    /// <summary>
    /// Save the armo variation.
    /// </summary>
    public UISliderNG ArmorProgressBarNext;

    /// <summary>
    /// Save the armo variation.
    /// </summary>
    public UILabel ArmorLabelNext;

    /// <summary>
    /// Save the arrow to mark the variation.
    /// </summary>
    public UISprite Arrow;

    /// <summary>
    /// Save the the list of selection.
    /// </summary>
    public List<GameObject> Selections = new List<GameObject>();

    /// <summary>
    /// Save the the list of items.
    /// </summary>
    public List<GameObject> Items = new List<GameObject>();
    
    /// <summary>
    /// Refers to the robot upgrade button.
    /// </summary>
    public GameObject UdgradeButton;

    /// <summary>
    /// Save the upgrade deactivate image.
    /// </summary>
    public GameObject UpgradeDeactivateButton;

    /// <summary>
    /// Image to the lock.
    /// </summary>
    public GameObject Lock;

    /// <summary>
    /// Label of the lock.
    /// </summary>
    public UILabel LockLabel;

    /// <summary>
    /// Label of the unlock cost.
    /// </summary>
    public UILabel UnlockCostLabel;

    /// <summary>
    /// Robot camera rotation.
    /// </summary>
    public ChangeRotationCamera RotationCamera;

    /// <summary>
    /// Save the '(Unlock for)' information it's to robot panel.
    /// </summary>
    public UILabel UnLockedText;

    /// <summary>
    /// Save the '(Credit)' sprite information it's to robot panel.
    /// </summary>
    public UISprite UnlockedSprite;

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("armorPanelInfo", OnArmorInfo);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("armorPanelInfo", OnArmorInfo);
    }

    /// <summary>
    /// Update Armor.
    /// </summary>
    public void UpdateArmor()
    {
        // Buys the next level with soft currency while the level is below 5: the cost is taken,
        // the level raised, the unlock entry removed and the player saved.
        SyncPlayer syncPlayer = PlayerIONetwork.Instance.Player;
        MechContext currentMech = syncPlayer.CurrentMechContext;
        BodyContext item = currentMech.Body;

        int upgradeLevel = (int)currentMech.UpgradeLevel;
        int nextCost = GameEconomics.Instance.MechCost((int)item.Tier, upgradeLevel + 1);

        if (upgradeLevel < 5 && syncPlayer.SoftCurrency >= nextCost)
        {
            syncPlayer.SoftCurrency -= nextCost;
            
            upgradeLevel += 1;
            currentMech.UpgradeLevel = (uint)upgradeLevel;

            // Removing inside foreach is only done because the loop breaks right after, so the
            // enumerator is never advanced again.
            foreach (string unlocked in syncPlayer.UnlockedItems)
            {
                if (unlocked == currentMech.Name)
                {
                    syncPlayer.UnlockedItems.Remove(unlocked);
                    break;
                }
            }

            syncPlayer.SaveToDb();

            EventDispatcher.Instance.Dispatch("armorPanelInfo", new ArmorPanelInfoEventArgs(item, upgradeLevel));
            EventDispatcher.Instance.Dispatch("animationLineForPreview", EventArgs.Empty);

            // The price label now shows the cost of the level after the one just bought.
            nextCost = GameEconomics.Instance.MechCost((int)item.Tier, upgradeLevel + 1);
            Price.text = nextCost.ToString();
            RepositionArmorNext(Price, PriceSprite);
            EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(3));
            GoogleAnalytics.SendEvent("Mech", "Upgrade", currentMech.Body.Name, upgradeLevel);
        }
        else if (syncPlayer.SoftCurrency < nextCost)
        {
            EventDispatcher.Instance.Dispatch("notEnoughCredits", null);
        }
    }

    /// <summary>
    /// Method that fires when the unlock button is clicked.
    /// </summary>
    public void OnUnlockClicked()
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;

        // Unlock cost depends on the mech's unlock level plus its upgrade level, the same sum the
        // lock label shows.
        MechContext mechContext = player.Mechs[player.CurrentMechIndex];
        int priceUnlock = UnlockedItem.GetRobotUpgradeUnlockedCost(mechContext.Body.UnlockLevel + (int)mechContext.UpgradeLevel);

        StringLocalization localization = StringLocalization.Instance;
        string title = string.Format(localization.Get("Han-Confirm-Unlock-upgrade-title"), mechContext.Body.Name);
        string message = localization.Get("Han-Confirm-Unlock-upgrade-message");
        string cancelLabel = localization.Get("Han-Confirm-Unlock-cancel");
        string confirmLabel = localization.Get("Han-Confirm-Unlock-confirm");

        string messageFormat = string.Format(message, priceUnlock.ToString());

        EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(
            string.Empty,
            title,
            messageFormat,
            confirmLabel,
            delegate
            {
               // Checked again when the popup is confirmed, as the currency may have changed while
               // it was open.
               if (player.HardCurrency >= priceUnlock && !UnlockedItem.OnUnlockedBuy(mechContext))
               {
                   player.HardCurrency -= priceUnlock;
                   player.UnlockedItems.Add(mechContext.Name);
                   player.SaveToDb();

                   GoogleAnalytics.SendEvent("Mech", "Unlock Upgrade", mechContext.Body.Name + ", " + ((int)mechContext.UpgradeLevel + 1).ToString(), priceUnlock);
                   this.Lock.SetActive(false);
                   this.UdgradeButton.SetActive(true);
                   this.UpgradeDeactivateButton.SetActive(false);

                   this.SetPriceActive(true);

                   EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(4));
                }
               else if (player.HardCurrency < priceUnlock)
               {
                   EventDispatcher.Instance.Dispatch("notEnoughMaterialX", null);
               }
            }));
    }

    /// <summary>
    /// Set the info about armor control.
    /// </summary>
    /// <param name="args">Event information.</param>
    private void OnArmorInfo(EventArgs args)
    {
        ArmorPanelInfoEventArgs data = args as ArmorPanelInfoEventArgs;
        BodyContext item = data.Context;
        int upgradeLevel = data.UpgradeLevel;

        Name.text = item.Name;
        Icon.spriteName = item.Icon;
        Description.text = StringLocalization.Instance.Get(item.Description);
        // Price is the cost of the next upgrade level.
        Price.text = GameEconomics.Instance.MechCost((int)item.Tier, upgradeLevel + 1).ToString();
        RepositionArmorNext(Price, PriceSprite);

        int armor = PlayerIONetwork.Instance.Player.CurrentMechContext.GetArmor();
        ArmorLabel.text = StringLocalization.Instance.Get("Han-UpgradeArmorPanel-hp") + " " + armor;
        // Bars are scaled against ArmorMax, for example 1500 armor fills half.
        ArmorProgressBar.sliderValue = armor / ArmorMax;
        if (upgradeLevel < 5)
        {
            // Next armor adds the gear level to the next upgrade level; the label shows the gain,
            // for example 1800 against 1500 shows "+300".
            float armorNext = GameEconomics.Instance.ArmorPoints(upgradeLevel + (int)item.GearLevel + 1);
            ArmorProgressBarNext.sliderValue = armorNext / ArmorMax;
            ArmorLabelNext.text = "+" + (int)(armorNext - armor);
            Arrow.gameObject.SetActive(true);
            RepositionArmorNext(ArmorLabelNext, Arrow);
        }
        else
        {
            ArmorLabelNext.text = string.Empty;
            Arrow.gameObject.SetActive(false);
        }

        // Items must hold at least five entries; one is lit for each level owned.
        for (int i = 0; i < 5; i++)
        {
            if (i < upgradeLevel)
            {
                Items[i].SetActive(true);
            }
            else
            {
                Items[i].SetActive(false);
            }
        }

        this.AllDeselectItem();
        if (upgradeLevel < this.Selections.Count)
        {
            this.Selections[upgradeLevel].SetActive(true);
        }

        // full upgraded
        if (upgradeLevel >= 5)
        {
            UpgradeDeactivateButton.SetActive(true);
            SetPriceActive(false);
            this.UdgradeButton.SetActive(false);
            this.Lock.SetActive(false);
            return;
        }

        UpgradeDeactivateButton.SetActive(false);

        SyncPlayer player = PlayerIONetwork.Instance.Player;
        // Locked while the player level is below unlock level plus upgrade level, unless the
        // unlock was bought.
        if (player.Level < item.UnlockLevel + upgradeLevel && !UnlockedItem.OnUnlockedBuy(player.CurrentMechContext))
        {
            SetPriceActive(false);
            this.UdgradeButton.SetActive(false);
            this.Lock.SetActive(true);
            LockLabel.text = string.Format("{0} Lvl to Unlock", item.UnlockLevel + upgradeLevel);
            UnlockCostLabel.text = UnlockedItem.GetRobotUpgradeUnlockedCost(item.UnlockLevel + upgradeLevel).ToString();
            RepositionUnlockedPrice(UnLockedText, UnlockedSprite, UnlockCostLabel, 27f);
        }
        else
        {
            SetPriceActive(true);
            this.UdgradeButton.SetActive(true);
            this.Lock.SetActive(false);
        }
    }

    /// <summary>
    /// Deselect all items in the panel.
    /// </summary>
    private void AllDeselectItem()
    {
        for (int i = 0; i < this.Selections.Count; i++)
        {
            this.Selections[i].SetActive(false);
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Hooked up in Awake so armorPanelInfo is received even while the panel is inactive.
        AddEventHandlers();
    }

    /// <summary>
    /// Destroy this instance.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Event when enable.
    /// </summary>
    private void OnEnable()
    {
        RotationCamera.ChangeSide();
    }

    /// <summary>
    /// Reposition the Arrow and the label next.
    /// </summary>
    /// <param name="text">The label.</param>
    /// <param name="picture">The picture.</param>
    private void RepositionArmorNext(UILabel text, UISprite picture)
    {
        // Label and icon are centred as one group with a 5-unit gap; the icon goes left and the
        // text follows it.
        float textSize = text.transform.localScale.x * text.relativeSize.x;
        float pictureSize = picture.transform.localScale.x;
        Vector3 position = picture.transform.localPosition;

        position.x = -((textSize + pictureSize) / 2 + 5);
        picture.transform.localPosition = position;
        position = text.transform.localPosition;
        position.x = 5 + (picture.transform.localPosition.x + pictureSize);
        text.transform.localPosition = position;
    }

    /// <summary>
    /// Reposition the UnlockedText, UnlockedSprite and UnlockCostLabel.
    /// </summary>
    /// <param name="text">saves UnlockedText.</param>
    /// <param name="picture">saves the sprite.</param>
    /// <param name="price">save the label price.</param>
    /// <param name="offset">saves offset.</param>
    private void RepositionUnlockedPrice(UILabel text, UISprite picture, UILabel price, float offset)
    {
        float textSize = text.transform.localScale.x * text.relativeSize.x;
        float pictureSize = picture.transform.localScale.x;
        float priceSize = price.transform.localScale.x * price.relativeSize.x;
        Vector3 position1 = text.transform.localPosition;

        // Text, icon and price are centred as one row with 5 and 2 unit gaps, then moved right by
        // offset.
        position1.x = -((textSize + pictureSize + priceSize) / 2 + 7) + offset;
        text.transform.localPosition = position1;
        position1 = picture.transform.localPosition;
        position1.x = 5 + text.transform.localPosition.x + textSize;
        picture.transform.localPosition = position1;
        position1 = price.transform.localPosition;
        position1.x = 2 + (picture.transform.localPosition.x + pictureSize);
        price.transform.localPosition = position1;
    }

    /// <summary>
    /// Active or desactive the Price
    /// </summary>
    /// <param name="active">Boolean save active.</param>
    private void SetPriceActive(bool active)
    {
        Price.gameObject.SetActive(active);
        PriceSprite.gameObject.SetActive(active);
    }
}
