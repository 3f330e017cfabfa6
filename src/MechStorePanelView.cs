/*
 * Drives the mech store's detail panel. A mechStoreItemClicked event records the chosen mech in
 * _selectedMech, sets the select, selected, buy and locked controls from the player's owned mechs
 * and level, and re-dispatches the mech as mechStorePanelInfo, which this same view handles to
 * fill the name, prices, armor and damage. The unlock and buy handlers act on _selectedMech,
 * change the player's currency and lists, save, and dispatch follow-up events. OnClose, which also
 * runs on OnDisable, clears the selection and puts the player's current mech back on show.
 * Handlers are added in Awake and removed in OnDestroy, so they stay subscribed while the object
 * is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mech store view responsible for showing items and information
/// </summary>
public class MechStorePanelView : MonoBehaviour, IEventListener
{
    public UILabel Name;
    public UILabel Description;

    public UISprite Flag;

    public UILabel SoftCurrencyPrice;
    public UILabel HardCurrencyPrice;

    public UISprite HardCurrencyIcon;
    public UISprite SoftCurrencyIcon;

    public GameObject SoftCurrencyGroup;
    public GameObject HardCurrencyGroup;
    public GameObject Locker;

    public GameObject BuyButton;
    public GameObject Locked;
    public GameObject SelectButton;
    public GameObject SelectedButton;

    public UILabel UnlockLevel;

    public UILabel UnlockCostLabel;

    public UILabel Armor;
    public UILabel Damage;

    public UILabel UnLockedText;
    public UISprite UnlockedSprite;
    /// <summary>
    /// The mech last clicked in the list. It is null before any click and after OnClose, and the
    /// unlock, buy and choose methods return early while it is null.
    /// </summary>
    private MechContext _selectedMech;

    /// <summary>
    /// Adds the event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("mechStoreItemClicked", OnMechStoreItemClicked);
        EventDispatcher.Instance.AddEventHandler("mechStorePanelInfo", OnMechStorePanelInfo);
    }

    /// <summary>
    /// Removes the event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("mechStoreItemClicked", OnMechStoreItemClicked);
        EventDispatcher.Instance.RemoveEventHandler("mechStorePanelInfo", OnMechStorePanelInfo);
    }

    /// <summary>
    /// Adds event handlers when the game is awake
    /// </summary>
    void Awake()
    {
        AddEventHandlers();
    }

    /// <summary>
    /// Closes the panel when the object is set to be not active
    /// </summary>
    private void OnDisable()
    {
        OnClose();
    }

    /// <summary>
    /// Removes the event handlers when the object is destroyed
    /// </summary>
    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Called when a MechStoreListView item is clicked. Updates interface with MechStoreItem information
    /// </summary>
    /// <param name="args">The EventArgs args. Should be of type ItemClickedEventArgs</param>
    private void OnMechStoreItemClicked(EventArgs args)
    {
        var eventArgs = args as ItemClickedEventArgs<MechStoreItem>;
	    _selectedMech = eventArgs.Item.Context;
        var player = PlayerIONetwork.Instance.Player;

        var mechs = player.Mechs;
	    var isMechBuyed = false;
        // Ownership is matched by Body.Id, so the index found is the mech's position in
        // player.Mechs, and comparing it with CurrentMechIndex picks the selected or the select
        // button.
        for (int index = 0; index < mechs.Count; index++)
        {
            if (mechs[index].Body.Id.Equals(eventArgs.Item.Context.Body.Id))
            {
                if (player.CurrentMechIndex == index)
                {
                    SelectButton.SetActive(false);
                    SelectedButton.SetActive(true);
                }
                else
                {
                    SelectButton.SetActive(true);
                    SelectedButton.SetActive(false);
                }
	            // An owned mech never shows the buy button or the lock, whatever its unlock level.
	            isMechBuyed = true;
                BuyButton.SetActive(false);
                Locked.SetActive(false);
                break;
            }
        }
	    if (!isMechBuyed)
        {
            SelectButton.SetActive(false);
            SelectedButton.SetActive(false);
	        // A mech is locked only when its unlock level is above the player's level and its name
	        // is not in UnlockedItems. For example, UnlockLevel 11 with player level 8 and no
	        // unlock entry shows the lock, while the same mech at player level 11 shows the buy
	        // button.
	        if (_selectedMech.Body.UnlockLevel > player.Level && !UnlockedItem.OnUnlockedBuy(_selectedMech))
	        {
		        BuyButton.SetActive(false);
                Locked.SetActive(true);
                UnlockLevel.text = string.Format("{0} Lvl to Unlock", _selectedMech.Body.UnlockLevel);
                // The unlock price comes from the corporation's table keyed by unlock level, and
                // the offset of 27 shifts the centred text, icon and price row to the right.
                UnlockCostLabel.text = UnlockedItem.GetRobotUnlocked(_selectedMech.Body.UnlockLevel, _selectedMech.Body.Corporation).ToString();
		        RepositionUnlockedPrice(UnLockedText, UnlockedSprite, UnlockCostLabel, 27f);
            }
	        else
	        {
		        Locked.SetActive(false);
		        BuyButton.SetActive(true);
	        }
        }

        PlayerIONetwork.Instance.Player.ReadMechItem(eventArgs.Item.Context.Name);
        ShowSelectedRobot(eventArgs.Item.Context);
        // This view also handles mechStorePanelInfo, so this dispatch is what refreshes the labels
        // and prices for the clicked mech.
        EventDispatcher.Instance.Dispatch("mechStorePanelInfo", new MechStorePanelInfoEventArgs(eventArgs.Item.Context));

	    // This repeats the lock test from above, after the dispatches. When it holds, the player's
	    // hangar robot is painted with the mech's skin using the locked material.
	    if (!isMechBuyed && _selectedMech.Body.UnlockLevel > player.Level && !UnlockedItem.OnUnlockedBuy(_selectedMech))
	    {
			var playerRobot = player.PlayerRobot;
			var robotView = playerRobot.GetComponentInChildren<HangarRobot>();
			robotView.Paint(_selectedMech.SkinId, RobotMaterial.Locked);
	    }
    }

    /// <summary>
    /// Updates interface according to the MechStorePanelInfo event
    /// </summary>
    /// <param name="args">The EventArgs args. Should be of type MechStorePanelInfoEventArgs</param>
    private void OnMechStorePanelInfo(EventArgs args)
    {
        // Texts and stats come from the event's context, while the lock test below uses
        // _selectedMech. Both are the same mech when OnMechStoreItemClicked or the unlock callback
        // dispatches this event.
        var eventArgs = args as MechStorePanelInfoEventArgs;
        var context = eventArgs.Context;

        Name.text = context.Body.Name;
        Description.text = StringLocalization.Instance.Get(context.Body.StoreDescription);
        Flag.spriteName = context.Body.Icon;

        var softCurrencyPrice = context.Body.SoftCurrency;
        var hardCurrencyPrice = context.Body.HardCurrency;

	    var player = PlayerIONetwork.Instance.Player;
        var mechs = player.Mechs;
        bool isMechBuyed = false;
        for (int index = 0; index < mechs.Count; index++)
        {
            if (mechs[index].Body.Id.Equals(context.Body.Id))
            {
                isMechBuyed = true;
                break;
            }
        }

	    // A locked, unowned mech hides both price groups and shows the locker. Otherwise each
	    // currency group appears only for a price above zero, so a mech priced 500 soft and 0 hard
	    // shows only the soft price.
	    if (_selectedMech.Body.UnlockLevel > player.Level && !UnlockedItem.OnUnlockedBuy(_selectedMech) && !isMechBuyed)
        {
	        SoftCurrencyGroup.SetActive(false);
            HardCurrencyGroup.SetActive(false);
            Locker.SetActive(true);
        }
        else
        {
            Locker.SetActive(false);
            SoftCurrencyGroup.SetActive(softCurrencyPrice > 0);
            HardCurrencyGroup.SetActive(hardCurrencyPrice > 0);

            SoftCurrencyPrice.text = softCurrencyPrice.ToString();
            HardCurrencyPrice.text = hardCurrencyPrice.ToString();
        }

        // Both rows are re-centred on every call, hidden ones included, using each label's current
        // text.
        RepositionPrice(SoftCurrencyPrice, SoftCurrencyIcon);
        RepositionPrice(HardCurrencyPrice, HardCurrencyIcon);

        Armor.text = context.GetArmor().ToString();
        // Damage is the sum of both weapons rounded to one decimal place, so 12.34 + 7.5 = 19.84
        // is shown as 19.8.
        Damage.text = Math.Round(context.GetLeftWeaponDamage() + context.GetRightWeaponDamage(), 1).ToString();
    }

    /// <summary>
    /// Shows the selected robot in the front.
    /// </summary>
    /// <param name="context">The context.</param>
    private void ShowSelectedRobot(MechContext context)
    {
	    // Sends the clicked mech as robotChosenToEquip. OnClose sends the same event with
	    // player.CurrentMechContext.
	    EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(context));
    }

    /// <summary>
    /// Called when the window is closed. Shows the current mech in the parking lot.
    /// </summary>
    public void OnClose()
    {
		_selectedMech = null;

        var player = PlayerIONetwork.Instance.Player;
        EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(player.CurrentMechContext));
    }

    /// <summary>
    /// Called when the unlocked button is clicked.
    /// </summary>
    public void OnUnlockClicked()
    {
        if (_selectedMech == null)
        {
            return;
        }

        var player = PlayerIONetwork.Instance.Player;
        var stringLocalizer = StringLocalization.Instance;
        // Title and message are localized format strings, filled with the mech name and the unlock
        // cost.
        string title = string.Format(stringLocalizer.Get("Han-Confirm-Unlock-mech-title"), _selectedMech.Body.Name);
        string confirmationFormat = stringLocalizer.Get("Han-Confirm-Unlock-mech-message");
        string cancelButtonText = stringLocalizer.Get("Han-Confirm-Unlock-cancel");
        string confirmButtonText = stringLocalizer.Get("Han-Confirm-Unlock-confirm");

        // The cost is computed once here and captured by the confirm callback, so the amount
        // charged equals the amount shown in the message.
        int cost = UnlockedItem.GetRobotUnlocked(_selectedMech.Body.UnlockLevel, _selectedMech.Body.Corporation);
        string confirmation = string.Format(confirmationFormat, cost.ToString());

        // Nothing changes until the confirm button's callback runs, and _selectedMech is read at
        // that time rather than when the popup opens.
        EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(String.Empty, title, confirmation, confirmButtonText,
               () =>
               {
                   // The unlock goes through only if the player can pay and the name is not
                   // already in UnlockedItems, so a repeated confirm cannot charge twice. An
                   // affordable but already unlocked mech does nothing, and a cost above the
                   // balance dispatches notEnoughMaterialX.
                   if (cost <= player.HardCurrency && !UnlockedItem.OnUnlockedBuy(_selectedMech))
                   {
                       player.HardCurrency -= cost;
                       // Adding the name makes OnUnlockedBuy true for this mech, and that turns
                       // off its lock in both panel handlers.
                       player.UnlockedItems.Add(_selectedMech.Name);
                       GoogleAnalytics.SendEvent("Mech", "Unlock", _selectedMech.Body.Name, cost);
                       player.SaveToDb();

                       // The mech is unlocked but not owned, so the buy button replaces the lock.
                       BuyButton.SetActive(true);
                       Locked.SetActive(false);
                       
                       // Re-dispatching mechStorePanelInfo swaps the locker for the price groups.
                       EventDispatcher.Instance.Dispatch("mechStorePanelInfo", new MechStorePanelInfoEventArgs(_selectedMech));
                       EventDispatcher.Instance.Dispatch("unlockedRobot", new MechStorePanelInfoEventArgs(_selectedMech));
                       EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(4));
                   }
                   else if (cost > player.HardCurrency)
                   {
                       EventDispatcher.Instance.Dispatch("notEnoughMaterialX");
                   }
               }));
    }

    /// <summary>
    /// Called when the buy button is clicked. Buy or go to store event is dispatched and mech is added to the list of users mechs.
    /// </summary>
    public void OnBuyClicked()
    {
        if (_selectedMech == null)
        {
            return;
        }
        
        var context = _selectedMech;
        var player = PlayerIONetwork.Instance.Player;

        // Soft currency is tried first. A nonzero soft price the player can afford is charged, the
        // mech is bought, the rate-us popup is requested and the method stops. A soft price of 0
        // skips this path.
        if (context.Body.SoftCurrency <= player.SoftCurrency && context.Body.SoftCurrency != 0)
        {
            player.SoftCurrency -= context.Body.SoftCurrency;
            Buy(context);
            EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
            return;
        }
            
        // When the soft price is too high, notEnoughCredits is dispatched and the hard-currency
        // path is still tried.
        if (context.Body.SoftCurrency > player.SoftCurrency)
        {
            EventDispatcher.Instance.Dispatch("notEnoughCredits", new GoToStoreEventArgs());
        }

        // Example: soft 1000, hard 50, player with 600 soft and 80 hard. notEnoughCredits is sent,
        // then 50 hard is charged and the mech is bought, leaving 30.
        if (context.Body.HardCurrency <= player.HardCurrency && context.Body.HardCurrency != 0)
        {
            player.HardCurrency -= context.Body.HardCurrency;
            Buy(context);
            EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
            return;
        }
            
        // If neither price can be paid, both not-enough events are dispatched by one click.
        if (context.Body.HardCurrency > player.HardCurrency)
        {
            EventDispatcher.Instance.Dispatch("notEnoughMaterialX", new GoToStoreEventArgs());
        }
            
    }

    /// <summary>
    /// Buys the specified context. Decreases player's hard/soft currency and adds mech to the list of player's mechs.
    /// </summary>
    /// <param name="context">The context.</param>
    private void Buy(MechContext context)
    {
        var player = PlayerIONetwork.Instance.Player;
        // The new mech is appended and made current by pointing CurrentMechIndex at the last
        // element.
        player.Mechs.Add(context);
        player.CurrentMechIndex = player.Mechs.Count - 1;

        // The mech's unlock entry is removed, because both panel handlers now find it in Mechs and
        // check ownership before the unlock list. The break right after Remove is required, since
        // continuing a foreach over a List after changing it throws InvalidOperationException.
        foreach (var unlock in player.UnlockedItems)
        {
            if (unlock == context.Name)
            {
                player.UnlockedItems.Remove(unlock);
                break;
            }
        }

        // The caller has already deducted the currency, so this one save stores the deduction and
        // the list changes together.
        player.SaveToDb();
        BuyButton.SetActive(false);
        // The bought mech became current above, so it shows as selected.
        SelectedButton.SetActive(true);

        EventDispatcher.Instance.Dispatch("buyRobot", new BuyRobotEventArgs(context));
		GoogleAnalytics.SendEvent("Mech", "Buy", context.Body.Name, 0);
    }

    /// <summary>
    /// Chooses the selected robot. Does not dispatch any events
    /// </summary>
    private void ChooseSelectedRobot()
    {
        if (_selectedMech == null)
        {
            return;
        }

        var mechs = PlayerIONetwork.Instance.Player.Mechs;

        // Makes the selected mech current only if the player owns it. Otherwise nothing changes.
        for (int index = 0; index < mechs.Count; index++)
        {
            if (mechs[index].Body.Id.Equals(_selectedMech.Body.Id))
            {
                PlayerIONetwork.Instance.Player.CurrentMechIndex = index;
                SelectedButton.SetActive(true);
                SelectButton.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Repositions the price text and an icon sprite so everything is centered
    /// </summary>
    /// <param name="text">The UILabel component</param>
    /// <param name="picture">The UISprite component</param>
    private void RepositionPrice(UILabel text, UISprite picture)
    {
        // Centres an icon-then-text row around x = 0. Example: label scale 20 and relativeSize 3
        // give a text width of 60, and with an icon width of 20 the icon goes to -((60+20)/2+5) =
        // -45 and the text to 5 + (-45+20) = -20.
        float textWidth = text.transform.localScale.x * text.relativeSize.x;
        float pictureWidth = picture.transform.localScale.x;

        var pos = picture.transform.localPosition;
        pos.x = -((textWidth + pictureWidth) / 2 + 5f);
        picture.transform.localPosition = pos;

        pos = text.transform.localPosition;
        pos.x = 5 + (picture.transform.localPosition.x + pictureWidth);
        text.transform.localPosition = pos;
    }

    /// <summary>
    /// Lays out text, icon and price left to right, centred, then shifted by offset. Example:
    /// widths 60, 20 and 40 with offset 27 give text x = -(120/2+7)+27 = -40, icon x = 5 + (-40+60)
    /// = 25 and price x = 2 + (25+20) = 47.
    /// </summary>
    private void RepositionUnlockedPrice(UILabel text, UISprite picture, UILabel price, float offset)
    {
        float textWidth = text.transform.localScale.x * text.relativeSize.x;
        float pictureWidth = picture.transform.localScale.x;
        float priceWidth = price.transform.localScale.x * price.relativeSize.x;

        var pos = text.transform.localPosition;
        pos.x = -((textWidth + pictureWidth + priceWidth) / 2 + 7f) + offset;
        text.transform.localPosition = pos;

        pos = picture.transform.localPosition;
        pos.x = 5 + (text.transform.localPosition.x + textWidth);
        picture.transform.localPosition = pos;

        pos = price.transform.localPosition;
        pos.x = 2 + (picture.transform.localPosition.x + pictureWidth);
        price.transform.localPosition = pos;
    }
}
