/*
 * Shows the upgrade details of one weapon and sells its upgrades. Every "weaponPanelWeaponInfo"
 * event, subscribed in Awake, redraws the name, next-level price, skin preview, upgrade pips,
 * current and next damage, and the upgrade, lock and upgrade-all controls, and records the event's
 * slot. UpdateWeapon and OnUnlockClicked act on the weapon equipped in that recorded slot.
 * UpdateWeapon spends soft currency for one level and re-dispatches the info event so the panel
 * and the list redraw. OnUnlockClicked opens a confirm popup that spends hard currency to add an
 * unlock id. Levels run from 0 to 5 and are stored at weapon index times two plus slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.GameUi.Stars;
using Assets.Scripts.Network;

using UnityEngine;

public class WeaponPanelView : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Damage value that fills a slider completely; e.g. 250 damage sets a slider value of 0.25.
    /// </summary>
    public const float DamageMax = 1000;

    public UISprite Preview;
    public UILabel WeaponName;
    public UILabel Price;
    public UISprite PriceSprite;
    public UISliderNG Damage;
    public UISliderNG Damageupgrade;
    public UILabel DamageLabel;
    public UILabel DamageUpgradeLabel;
    public UISprite Icon;
    public UISprite Arrow;

    public GameObject UdgradeButton;
    public GameObject UpgradeAllButton;
    public GameObject Lock;
    public UILabel LockLabel;
    public UILabel UnlockedPriceLabel;
    public UILabel UnLockedText;
    public UISprite UnlockedSprite;

    public List<GameObject> Items = new List<GameObject>();
    public List<GameObject> Borders = new List<GameObject>();

    /// <summary>
    /// Unlock price from the last locked redraw; it is shown in the label and reused by the confirm
    /// popup.
    /// </summary>
    private int _priceUnlockedWeapon = 0;
    /// <summary>
    /// Slot of the last info event; UpdateWeapon and OnUnlockClicked use it to find the weapon to
    /// act on.
    /// </summary>
    private WeaponSlot _activeSlot;
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("weaponPanelWeaponInfo", OnWeaponInfo);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponPanelWeaponInfo", OnWeaponInfo);
    }

    private void OnWeaponInfo(EventArgs args)
    {
        var eventArgs = args as WeaponPanelWeaponInfoEventArgs;
        _activeSlot = eventArgs.Slot;
        var weaponContext = eventArgs.Context;
        var upgradeLevel = eventArgs.UpgradeLevel;
        Debug.LogWarning(upgradeLevel + " upgradeLevel");
        // The player level needed for the next upgrade grows with the current one; e.g. unlock
        // level 4 at upgrade level 2 requires player level 6.
        int unlockLevel = (int)weaponContext.UnlockLevel + upgradeLevel;
        WeaponName.text = weaponContext.Name;
        // The price shown is for the next level, upgradeLevel + 1.
        Price.text = GameEconomics.Instance.WeaponCost((int)weaponContext.Tier, upgradeLevel + 1).ToString();
        RepositionDamageNext(Price, PriceSprite);

        // Weapon Preview
        var player = PlayerIONetwork.Instance.Player;

        var skinId = player.CurrentMechContext.SkinId;
        var skinContext = weaponContext.Skins.Find(s => s.Id == skinId);
        // Without a skin matching the mech's SkinId, the preview keeps whatever sprite it had.
        if (skinContext != null)
        {
            Preview.spriteName = skinContext.PreviewIcon;            
        }

        var mechContext = player.CurrentMechContext;

        // Activate progress upgrade
        int weaponIndex = _activeSlot == 0 ? mechContext.LeftWeaponIndex : mechContext.RightWeaponIndex;
        // Same weapon index times two plus slot formula as the list rows, passed to the unlock
        // check below.
        int upgradeIndex = weaponIndex * 2 + (int)_activeSlot;
        // Pips below the level are lit, the rest are dark, and all borders are cleared; Borders
        // must hold at least as many entries as Items.
        for (int i = 0; i < Items.Count; i++)
        {
            if (i < upgradeLevel)
            {
                Items[i].SetActive(true);
            }
            else
            {
                Items[i].SetActive(false);
            }
            Borders[i].SetActive(false);
        }

        // The border marks the next level to buy; at a level at or past the border count, no
        // border is shown.
        if (upgradeLevel < Borders.Count)
        {
            Borders[upgradeLevel].SetActive(true);
        }

        // Update damage
        float damage = weaponContext.GetDamage((int)weaponContext.GearLevel + upgradeLevel);
        DamageLabel.text = StringLocalization.Instance.Get("Han-UpgradeWeaponPanel-damage") + " " + (float)Math.Round(damage, 1);
        Damage.sliderValue = damage / DamageMax;
        // Below the level-5 cap, the second slider and label preview the next level; e.g. 120 now
        // and 135.5 next shows +15.5.
        if (upgradeLevel < 5)
        {
            float damageNext = weaponContext.GetDamage((int)weaponContext.GearLevel + upgradeLevel + 1);
            Damageupgrade.sliderValue = damageNext / DamageMax;
            DamageUpgradeLabel.text = "+" + (float)Math.Round(damageNext - damage, 1);
            Arrow.gameObject.SetActive(true);
            RepositionDamageNext(DamageUpgradeLabel, Arrow);
        }
        else
        {
            // At the cap both sliders match and the arrow is hidden.
            Damageupgrade.sliderValue = Damage.sliderValue;
            DamageUpgradeLabel.text = string.Empty;
            Arrow.gameObject.SetActive(false);
        }

        Icon.spriteName = WeaponListItem.GetIconName(weaponContext.Type);
        Icon.MakePixelPerfect();

        // Cult bodies get no buy controls; otherwise the weapon is locked when the player is below
        // unlockLevel and OnUnlockedWeaponBuy returns false, and the lock shows the unlock price
        // from UnlockedItem.
        if (player.CurrentMechContext.Body.Corporation == MechCorporation.Cult)
        {
            UdgradeButton.SetActive(false);
            UpgradeAllButton.SetActive(false);
            SetStatePriceWeapon(false);
            Lock.SetActive(false);
            LockLabel.gameObject.SetActive(false);
        }
        else if (player.Level < unlockLevel && !UnlockedItem.OnUnlockedWeaponBuy(player.CurrentMechContext, weaponContext, upgradeIndex))
        {
            UdgradeButton.SetActive(false);
            SetStatePriceWeapon(false);
            Lock.SetActive(true);
            LockLabel.gameObject.SetActive(true);
            LockLabel.text = string.Format("{0} Lvl to Unlock", unlockLevel);
            _priceUnlockedWeapon = UnlockedItem.GetWeaponUpgradeUnlockedCost(unlockLevel);
            UnlockedPriceLabel.text = _priceUnlockedWeapon.ToString();
            RepositionUnlockedPrice(UnLockedText, UnlockedSprite, UnlockedPriceLabel, 27);
        }
        else
        {
            UdgradeButton.SetActive(true);
            SetStatePriceWeapon(true);
            Lock.SetActive(false);
            LockLabel.gameObject.SetActive(false);
        }

        // Runs last, so the max level overrides whichever branch above ran and swaps the upgrade
        // button for the upgrade-all button.
        if (upgradeLevel >= 5)
        {
            UdgradeButton.SetActive(false);
            UpgradeAllButton.SetActive(true);
            SetStatePriceWeapon(false);
            Lock.SetActive(false);
            LockLabel.gameObject.SetActive(false);
        }
        else
        {
            UpgradeAllButton.SetActive(false);
        }
    }

    private void Awake()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void UpdateWeapon()
    {
        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.CurrentMechContext;
        WeaponContext weaponContext;
        int upgradeLevel;

        // Reads the level from the mech data rather than from the last event, so the purchase
        // starts from the stored value.
        int weaponIndex = _activeSlot == 0 ? mechContext.LeftWeaponIndex : mechContext.RightWeaponIndex;
        weaponContext = mechContext.Weapons[weaponIndex];
        upgradeLevel = (int)mechContext.WeaponUpgrades[weaponIndex * 2 + (int)_activeSlot];
        // Cost of the level about to be bought.
        int cost = (int)GameEconomics.Instance.WeaponCost((int)weaponContext.Tier, upgradeLevel + 1);

        // At level 5 with enough credits, neither branch runs; a balance below the cost dispatches
        // notEnoughCredits.
        if (upgradeLevel < 5 && player.SoftCurrency >= cost)
        {
            player.SoftCurrency -= cost;
            upgradeLevel++;
            // After the increment, the price label moves on to the level after the one just
            // bought; e.g. buying level 3 shows the cost of level 4.
            Price.text = GameEconomics.Instance.WeaponCost((int)weaponContext.Tier, upgradeLevel + 1).ToString();
            RepositionDamageNext(Price, PriceSprite);
            mechContext.WeaponUpgrades[weaponIndex * 2 + (int)_activeSlot] = (uint)upgradeLevel;

            // Update damage
            float damage = weaponContext.GetDamage((int)weaponContext.GearLevel + upgradeLevel);
            DamageLabel.text = StringLocalization.Instance.Get("Han-UpgradeWeaponPanel-damage") + " " + (float)Math.Round(damage, 1);
            Damage.sliderValue = damage / DamageMax;

            // Same id format that OnUnlockClicked adds (mech name, weapon name and upgrade index
            // joined by dashes), so the unlock entry is removed once an upgrade is bought with it.
            string id = mechContext.Name + "-" + weaponContext.Name + "-" + (weaponIndex * 2 + (int)_activeSlot).ToString();
            Debug.Log("weraponUpdate: " + id);
            foreach (var weaponUpgradeName in player.UnlockedItems)
            {
                if (weaponUpgradeName == id)
                {
                    player.UnlockedItems.Remove(weaponUpgradeName);
                    // Breaking right after Remove stops the loop before it continues over the
                    // changed collection, which standard collections reject during enumeration.
                    break;
                }
            }
            player.SaveToDb();

            // Re-dispatching the info event redraws this panel, including the lock state and
            // buttons for the new level, and refreshes the bars of the matching list row.
            EventDispatcher.Instance.Dispatch("weaponPanelWeaponInfo", new WeaponPanelWeaponInfoEventArgs(weaponContext, upgradeLevel, _activeSlot));
            EventDispatcher.Instance.Dispatch("animationLineForPreview", EventArgs.Empty);
            if (upgradeLevel < 5)
            {
                float damageNext = weaponContext.GetDamage((int)weaponContext.GearLevel + upgradeLevel + 1);
                Damageupgrade.sliderValue = damageNext / DamageMax;
                DamageUpgradeLabel.text = "+" + (float)Math.Round(damageNext - damage, 1);
                Arrow.gameObject.SetActive(true);
                RepositionDamageNext(DamageUpgradeLabel, Arrow);
            }
            else
            {
                Damageupgrade.sliderValue = Damage.sliderValue;
                DamageUpgradeLabel.text = string.Empty;
                Arrow.gameObject.SetActive(false);
            }
            EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs((int)SoundType.DosishedPuPu, null));

            // Analytics event with the mech name as its label and a value of 0.
            GoogleAnalytics.SendEvent("Weapon", "Upgrade", mechContext.Name, 0);
        }
        else if (player.SoftCurrency < cost)
        {
            EventDispatcher.Instance.Dispatch("notEnoughCredits", null);
        }
    }

    private void RepositionDamageNext(UILabel text, UISprite picture)
    {
        // A label's width is its x scale times its relative size; a sprite's width is its x scale.
        var textWidth = text.transform.localScale.x * text.relativeSize.x;
        var pictureWidth = picture.transform.localScale.x;

        var position = picture.transform.localPosition;
        // Centres the sprite-and-text pair with 5-unit gaps; e.g. text 40 wide and a sprite 20
        // wide put the sprite at -35 and the text at -10.
        position.x = -((textWidth + pictureWidth) / 2 + 5);
        picture.transform.localPosition = position;


        position = text.transform.localPosition;
        position.x = 5 + (picture.transform.localPosition.x + pictureWidth);
        text.transform.localPosition = position;
    }

    private void RepositionUnlockedPrice(UILabel text, UISprite picture, UILabel price, float offset)
    {
        var textWidth = text.transform.localScale.x * text.relativeSize.x;
        var pictureWidth = picture.transform.localScale.x;
        var priceWidth = price.transform.localScale.x * price.relativeSize.x;

        var position = text.transform.localPosition;
        // Lays out text, sprite and price from left to right with 5- and 2-unit gaps, shifted by
        // offset; e.g. widths 100, 20 and 30 with offset 27 give x -55, 50 and 72.
        position.x = -((textWidth + pictureWidth + priceWidth) / 2 + 7) + offset;
        text.transform.localPosition = position;

        position = picture.transform.localPosition;
        position.x = 5 + (text.transform.localPosition.x + textWidth);
        picture.transform.localPosition = position;

        position = price.transform.localPosition;
        position.x = 2 + (picture.transform.localPosition.x + pictureWidth);
        price.transform.localPosition = position;
    }

    /// <summary>
    /// The price label and its currency icon are always toggled together.
    /// </summary>
    private void SetStatePriceWeapon(bool active)
    {
        Price.gameObject.SetActive(active);
        PriceSprite.gameObject.SetActive(active);
    }

    private void OnUnlockClicked()
    {
        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.Mechs[player.CurrentMechIndex];
        int weaponIndex = _activeSlot == 0 ? mechContext.LeftWeaponIndex : mechContext.RightWeaponIndex;
        var weaponContext = mechContext.Weapons[weaponIndex];

        StringLocalization localization = StringLocalization.Instance;
        var title = string.Format(localization.Get("Han-Confirm-Unlock-upgrade-title"), weaponContext.Name);
        var desc = localization.Get("Han-Confirm-Unlock-upgrade-message");

        var cancelText = localization.Get("Han-Confirm-Unlock-cancel");
        var confirmText = localization.Get("Han-Confirm-Unlock-confirm");
        // The description template receives the cached unlock price as its first argument; the
        // title receives the weapon name.
        var description = string.Format(desc, _priceUnlockedWeapon.ToString());
        EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(string.Empty, title, description, confirmText, delegate
        {
            // Runs only when the confirm button is pressed; weaponIndex was fixed when the popup
            // opened, while _activeSlot and _priceUnlockedWeapon are read at that moment.
            int upgradeIndex = weaponIndex * 2 + (int)_activeSlot;
            // Rechecks the balance and the unlock state at confirm time; with enough currency but
            // OnUnlockedWeaponBuy returning true, nothing changes.
            if (player.HardCurrency >= _priceUnlockedWeapon && !UnlockedItem.OnUnlockedWeaponBuy(mechContext, weaponContext, upgradeIndex))
            {
                player.HardCurrency -= _priceUnlockedWeapon;
                string id = mechContext.Name + "-" + weaponContext.Name + "-" + (upgradeIndex).ToString();
                Debug.Log(id);

                // This id is saved with the player, and UpdateWeapon removes it after the next
                // purchased upgrade.
                player.UnlockedItems.Add(id);

                player.SaveToDb();

                // Shows the buy controls directly instead of waiting for another info event.
                Lock.SetActive(false);
                UdgradeButton.SetActive(true);
                SetStatePriceWeapon(true);
            }
            else if (player.HardCurrency < _priceUnlockedWeapon)
            {
                EventDispatcher.Instance.Dispatch("notEnoughMaterialX", null);
            }

            return;
        }));
    }
}
