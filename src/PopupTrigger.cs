/*
 * Routes dispatcher events to the hangar's popups. Awake subscribes to every event and fills two
 * tables keyed by HangarPopups; OnDestroy unsubscribes. The generic show event looks up a method
 * in _handlers, which holds all eight enum values. The generic hide event uses _closers, which
 * holds only LevelUpPopup and RateUsPopup. Other events open specific popups from typed arguments,
 * turn shortage events into confirm popups that can lead to a currency store tab, or close one or
 * all popups.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupTrigger : MonoBehaviour, IEventListener {
    public GameObject QuickEnergyPopup;
    public LevelUpPopup LevelUpPopup;
    public ConfirmPopup ConfirmPopup;
    public DailyBonusPopup DailyBonusPopup;
    public GameObject InviteFriendsPopup;
    public CallToBattlePopup CallToBattlePopup;
    public DeclineBattlePopup DeclineBattlePopup;
    public GameObject ConnectionFailedPopup;
    public GameObject RateUsPopup;
    public GameObject EmptySlotPopup; 
    public GameObject LanguageChangePopup;
    public GameObject PackDetailsPopup;
    public GameObject ReplenishPopup;

    private delegate void HidePopupDelegate();
    private delegate void ShowPopupDelegate();

    private static ConfirmPopup.OnConfirmDelegate fu;

	/// <summary>
	/// Both tables are filled once in Awake, and their indexers throw KeyNotFoundException for a
	/// popup with no entry.
	/// </summary>
	Dictionary<HangarPopups, ShowPopupDelegate> _handlers = new Dictionary<HangarPopups, ShowPopupDelegate>();
    Dictionary<HangarPopups, HidePopupDelegate> _closers = new Dictionary<HangarPopups, HidePopupDelegate>();
	public void AddEventHandlers()
	{
        EventDispatcher.Instance.AddEventHandler("showHangarPopup", OnHangarPopup);
        EventDispatcher.Instance.AddEventHandler("hideHangarPopup", OnHideHangarPopup);
		EventDispatcher.Instance.AddEventHandler("showConfirmPopup", OnConfirmPopup);
        EventDispatcher.Instance.AddEventHandler("notEnoughMaterialX", NotEnoughMaterialX);
        EventDispatcher.Instance.AddEventHandler("notEnoughCredits", NotEnoughSoftCurrency);
        EventDispatcher.Instance.AddEventHandler("backPopups", OnBackPopup);
        EventDispatcher.Instance.AddEventHandler("dailyRewardPopupShow", OnDailyRewardShow);
        EventDispatcher.Instance.AddEventHandler("dailyRewardPopupHide", OnDailyRewardHide);
        EventDispatcher.Instance.AddEventHandler("callToBattlePopupShow", OnCallToBattlePopup);
        EventDispatcher.Instance.AddEventHandler("declineToBattlePopupShow", OnDeclinePopup);
        EventDispatcher.Instance.AddEventHandler("showPackDetailsPopup", ShowPackDetailsPopup);
        EventDispatcher.Instance.AddEventHandler("hideAllPopups", OnHideAllPopups);
	}

	/// <summary>
	/// Mirrors AddEventHandlers name for name, so the two lists must stay in step.
	/// </summary>
	public void RemoveEventHandlers()
	{
        EventDispatcher.Instance.RemoveEventHandler("showHangarPopup", OnHangarPopup);
        EventDispatcher.Instance.RemoveEventHandler("hideHangarPopup", OnHideHangarPopup);
		EventDispatcher.Instance.RemoveEventHandler("showConfirmPopup", OnConfirmPopup);
        EventDispatcher.Instance.RemoveEventHandler("notEnoughMaterialX", NotEnoughMaterialX);
        EventDispatcher.Instance.RemoveEventHandler("notEnoughCredits", NotEnoughSoftCurrency);
        EventDispatcher.Instance.RemoveEventHandler("backPopups", OnBackPopup);
        EventDispatcher.Instance.RemoveEventHandler("dailyRewardPopupShow", OnDailyRewardShow);
        EventDispatcher.Instance.RemoveEventHandler("dailyRewardPopupHide", OnDailyRewardHide);
        EventDispatcher.Instance.RemoveEventHandler("callToBattlePopupShow", OnCallToBattlePopup);
        EventDispatcher.Instance.RemoveEventHandler("declineToBattlePopupShow", OnDeclinePopup);
        EventDispatcher.Instance.RemoveEventHandler("showPackDetailsPopup", ShowPackDetailsPopup);
        EventDispatcher.Instance.RemoveEventHandler("hideAllPopups", OnHideAllPopups);
	}

    void OnHangarPopup(System.EventArgs args)
    {
        // The argument must be a PopupEventArgs; any other type leaves e null, and e.Popup then
        // throws.
        var e = args as PopupEventArgs;
        HangarPopups popup = e.Popup;

		Debug.LogWarning("popup: " + popup);
		_handlers[popup].Invoke();
        
	}

	void OnHideHangarPopup(System.EventArgs args)
	{
		var e = args as PopupEventArgs;
		HangarPopups popup = e.Popup;
		// Only LevelUpPopup and RateUsPopup have closers, so other values throw here.
		_closers[popup].Invoke();
	}

	void Awake () {
		AddEventHandlers();

        // Every HangarPopups value has a show entry. A new enum value needs one here too, or
        // OnHangarPopup throws for it.
        _handlers[HangarPopups.QuickEnergyPopup] = ShowQuickEnergyPopup;
        _handlers[HangarPopups.LevelUpPopup] = ShowLevelUpPopup;
        _handlers[HangarPopups.InviteFriensPopup] = ShowInviteFriendsPopup;
        _handlers[HangarPopups.ConnectionFailedPopup] = ShowConnectionFailedPopup;
        _handlers[HangarPopups.RateUsPopup] = ShowRateUsPopup;
        _handlers[HangarPopups.PowerUpEmptySlotPopup] = PowerUpEmptySlotPopup;
        _handlers[HangarPopups.LanguageChangePopup] = ShowLanguageChangePopup;
        _handlers[HangarPopups.ReplenishPopup] = ShowReplenishPopup;

        _closers[HangarPopups.LevelUpPopup] = HideLevelUpPopup;
        _closers[HangarPopups.RateUsPopup] = HideRateUsPopup;
	}
	
	void OnDestroy(){
		RemoveEventHandlers();
	}

    void PowerUpEmptySlotPopup()
    {
        EmptySlotPopup.SetActive(true);
    }

	void ShowQuickEnergyPopup()
	{
		// Reports an energy shortage to analytics each time this popup is shown.
		GoogleAnalytics.SendEvent("Resource", "Not Enough", "Energy", 0);
		QuickEnergyPopup.SetActive(true);
	}

	void ShowLevelUpPopup()
	{
		// The popup is activated before Init, which receives the player's level cast to int.
		LevelUpPopup.gameObject.SetActive(true);
        LevelUpPopup.Init((int)PlayerIONetwork.Instance.Player.Level);
	}

    void ShowInviteFriendsPopup()
    {
        InviteFriendsPopup.SetActive(true);
    }

    void ShowConnectionFailedPopup()
    {
        ConnectionFailedPopup.SetActive(true);
    }

    void ShowRateUsPopup()
    {
        // A stored isRatedUs above 0 keeps the popup hidden. A missing key reads as 0, so the
        // popup shows.
        var isRatedUs = PlayerPrefs.GetInt("isRatedUs",0);
        if (isRatedUs > 0)
            return; 

        RateUsPopup.SetActive(true);
    }

	void ShowLanguageChangePopup()
	{
		LanguageChangePopup.SetActive(true);
	}

    void ShowPackDetailsPopup(System.EventArgs args)
    {
        PackDetailsPopup.SetActive(true);
        // Expects ShowPackDetailsEventArgs. The popup is activated before its Init gets the pack
        // item.
        var e = args as ShowPackDetailsEventArgs;

        var packItem = e.PackItem;
        PackDetailsPopup.GetComponent<PackDetailsPopup>().Init(packItem);
    }

    void ShowReplenishPopup()
    {
        ReplenishPopup.SetActive(true);
        // ReplenishPopup.Init runs on every show, after activation.
        ReplenishPopup.GetComponent<ReplenishPopup>().Init();
    }

    void HideRateUsPopup()
    {
        RateUsPopup.SetActive(false);
    }

	void HideLevelUpPopup()
	{
		LevelUpPopup.gameObject.SetActive(false);
	}

	void OnCallToBattlePopup(EventArgs args)
	{
        // Vibrates the device before filling the battle invite popup.
        Handheld.Vibrate();
		CallToBattlePopup.Init(args as CallToBattlePopupEventArgs);
	}

    void OnDeclinePopup(EventArgs args)
    {
        // DeclineBattlePopup.Init activates the popup itself, so no SetActive call is made here.
        DeclineBattlePopup.Init(args as DeclineButtonPopupEventArgs);
    }

	void OnDailyRewardShow(EventArgs args){
		// This is a hard cast, so any argument other than DailyRewardPopupEventArgs throws
		// InvalidCastException. The power-up table is passed on to DailyBonusPopup.Init.
		var pwps = ((DailyRewardPopupEventArgs)args).Pwps;
		DailyBonusPopup.gameObject.SetActive(true);
		DailyBonusPopup.GetComponent<DailyBonusPopup>().Init(pwps);
	}
	
	void OnDailyRewardHide(EventArgs args){
		// Handles the hide event that DayItem.Accept dispatches after granting a day's rewards.
		DailyBonusPopup.gameObject.SetActive(false);
	}

	void OnConfirmPopup(System.EventArgs args)
	{
		var e = args as ConfirmPopupEventArgs;
        // All confirm popups, including the shortage ones below, go through this one Init call.
        ConfirmPopup.Init(e.Icon, e.Title, e.Message, e.OkButtonText, e.OnConfirm);
	}

    private void NotEnoughMaterialX(System.EventArgs args)
    {
        // In these pre-match room states, the player gets only an informational popup with an OK
        // button, no store link and no analytics event.
        var currentRoomState = PlayerIONetwork.Instance.LevelRoom.CurrentState;

        if (currentRoomState is InviteReceivedState  ||
            currentRoomState is InviteSentState      ||
            currentRoomState is FriendInviteReceivedState ||
            currentRoomState is FriendInviteSentState ||
            currentRoomState is WaitingState ||
            currentRoomState is FriendWaitingState ||
            currentRoomState is PreparingToFightWithBot)
        {
            this.NotEnoughMaterialXPrematch(args);
            return;
        }

        var stringLocalization = StringLocalization.Instance;
        // evargs is null unless the event carried GoToStoreEventArgs. When it is set, its own
        // confirm callback runs after the store switch.
        var evargs = args as GoToStoreEventArgs;
        
        this.OnConfirmPopup(new ConfirmPopupEventArgs("vip-vault",
                                                      stringLocalization.Get("Han-Confirm-Unlock-dontMaterial-X-title"),
                                                      stringLocalization.Get("Han-Confirm-Unlock-dontMaterial-X-text"),
                                                      stringLocalization.Get("Han-Confirm-Unlock-buy"),
                                                      ()=>{
			// Confirming opens the Material tab of the currency panel before the caller's callback
			// runs.
			GoToHardCurrencyStore();
			if(evargs != null){
				evargs.InvokeOnConfirm();
						}
		}));

		// Logged when the shortage popup is shown, not when it is confirmed.
		GoogleAnalytics.SendEvent("Resource", "Not Enough", "Material X", 0);
    }

    

    /// <summary>
    /// Uses the alternative message text and an empty confirm callback, so confirming leads to no
    /// store.
    /// </summary>
    private void NotEnoughMaterialXPrematch(System.EventArgs args)
    {
        var stringLocalization = StringLocalization.Instance;
        this.OnConfirmPopup(new ConfirmPopupEventArgs("vip-vault",
                                                  stringLocalization.Get("Han-Confirm-Unlock-dontMaterial-X-title"),
                                                  stringLocalization.Get("Han-Confirm-Unlock-dontMaterial-X-text2"),
                                                  stringLocalization.Get("Han-Confirm-Unlock-ok"),
                                                  () => {
                                                  }));
    }

    void NotEnoughSoftCurrency(System.EventArgs args)
	{
        var stringLocalization = StringLocalization.Instance;
        // Follows the material shortage pattern, but with the credits texts and the Credits tab,
        // and without a pre-match branch.
        var evargs = args as GoToStoreEventArgs;

        this.OnConfirmPopup(new ConfirmPopupEventArgs("pocket-money",
                                                      stringLocalization.Get("Han-Confirm-Unlock-dontCredit-title"),
                                                      stringLocalization.Get("Han-Confirm-Unlock-dontCredit-text"),
                                                      stringLocalization.Get("Han-Confirm-Unlock-buy"),
                                                      ()=>{
			GoToSoftCurrencyStore();
			if(evargs != null){
				evargs.InvokeOnConfirm();
			}
		}));

		GoogleAnalytics.SendEvent("Resource", "Not Enough", "Credits", 0);
	}

	/// <summary>
	/// Both store routes switch to CurrencyPanel first, then pick a tab through a second event.
	/// </summary>
	void GoToSoftCurrencyStore()
	{
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("CurrencyPanel"));
		EventDispatcher.Instance.Dispatch("SwitchTabCurrencyPanel", new SwitchCurrencyPanelTabEventArgs(CurrencyPanelTab.Credits));
	}

	void GoToHardCurrencyStore()
	{
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("CurrencyPanel"));
		EventDispatcher.Instance.Dispatch("SwitchTabCurrencyPanel", new SwitchCurrencyPanelTabEventArgs(CurrencyPanelTab.Material));
	}

    public bool IsAnyPopupOpen()
    {
        // activeSelf reads each popup's own flag and ignores whether its parents are active.
        return QuickEnergyPopup.gameObject.activeSelf ||
            LevelUpPopup.gameObject.activeSelf ||
            ConfirmPopup.gameObject.activeSelf || 
            DailyBonusPopup.gameObject.activeSelf ||
            RateUsPopup.gameObject.activeSelf ||
			LanguageChangePopup.activeSelf ||
            PackDetailsPopup.activeSelf ||
            ReplenishPopup.activeSelf;
    }

    /// <summary>
    /// Closes at most one popup per back event: the first active one in this order. With RateUs and
    /// Confirm both open, the first back closes RateUs and the second closes Confirm.
    /// </summary>
    void OnBackPopup(System.EventArgs args)
    {
        if (RateUsPopup.gameObject.activeSelf)
        {
            RateUsPopup.gameObject.SetActive(false);
        }
        else if (EmptySlotPopup.activeSelf)
        {
            EmptySlotPopup.SetActive(false);
        }
        else if (QuickEnergyPopup.gameObject.activeSelf)
        {
            QuickEnergyPopup.SetActive(false);
        }
        else if (LevelUpPopup.gameObject.activeSelf)
        {
            HideLevelUpPopup();
        }
        else if (ConfirmPopup.gameObject.activeSelf)
        {
            // The confirm popup is closed through its own OnCloseClicked instead of a plain
            // deactivate.
            ConfirmPopup.OnCloseClicked();
        }
        else if (DailyBonusPopup.gameObject.activeSelf)
        {
            DailyBonusPopup.gameObject.SetActive(false);
        }
		else if (LanguageChangePopup.gameObject.activeSelf)
		{
			LanguageChangePopup.SetActive(false);
		}
        else if (PackDetailsPopup.gameObject.activeSelf)
        {
            PackDetailsPopup.SetActive(false);
        }
        else if (ReplenishPopup.gameObject.activeSelf)
        {
            ReplenishPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates every listed popup directly, so ConfirmPopup.OnCloseClicked does not run here.
    /// </summary>
    void OnHideAllPopups(System.EventArgs args)
    {
        QuickEnergyPopup.SetActive(false);
        LevelUpPopup.gameObject.SetActive(false);
        ConfirmPopup.gameObject.SetActive(false);
        DailyBonusPopup.gameObject.SetActive(false);
        RateUsPopup.gameObject.SetActive(false);
        EmptySlotPopup.SetActive(false);
        LanguageChangePopup.SetActive(false);
        EmptySlotPopup.SetActive(false);
        PackDetailsPopup.SetActive(false);
        ReplenishPopup.SetActive(false);
    }
}
