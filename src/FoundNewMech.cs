/*
 * Shows a found Cult mech offer: it picks an unowned mech and shows it in a box, and once the box
 * is opened it counts down 24 hours in which the mech can be bought for hard currency. Init must
 * run first to pick the mech and activate the object. Opening the box stamps DateBuySmuggler,
 * Update ticks the countdown, and both purchase and expiry end in BuyFor, which resets the saved
 * smuggler state.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Network;

using UnityEngine;

public class FoundNewMech : MonoBehaviour,IEventListener
{
	public UILabel      Name;
	
	public UILabel      Time;
	public UILabel      Price;
	public UILabel      Text;
	public UISprite     Preview;
	public GameObject 	BuyButton;
	public GameObject   BuyedButton;

	public BoxAnimation BoxAnimation;

	/// <summary>
	/// Update shows the countdown only while the box is opened.
	/// </summary>
	private bool        _boxOpened;
	
	private bool        _update = true;

	private MechContext _selectedMech;
	
	private bool        _buyFor;

	private static readonly TimeSpan PERIOD = new TimeSpan(24, 0, 0);
	
	public static TimeSpan GetPeriod
	{
		get { return PERIOD; }
	}
	
	/// <summary>
	/// opened restores an offer that was already opened: the box animation is hidden and the
	/// countdown runs at once.
	/// </summary>
	public void Init(bool opened)
	{
		_boxOpened = opened;
		
		BoxAnimation.gameObject.SetActive(!opened);
		
		_buyFor = false;
		
		_selectedMech = GetMechCult();

		if (_selectedMech != null)
		{
			if (!opened)
				BoxAnimation.Close();

			Name.text = _selectedMech.Body.Name;
			Price.text = _selectedMech.Body.HardCurrency.ToString();
			Text.text = StringLocalization.Instance.Get(_selectedMech.Body.StoreDescription);
			if (_selectedMech.Body.Icon != null)
			{
				Preview.spriteName = _selectedMech.Body.Icon;
			}
					
			SetActiveBuyFor(true);
		}

		Debug.Log("found new mech gameobject setactive true");
		gameObject.SetActive(true);
		
		_update = true;
	}
	
	void OnEnable()
	{
		AddEventHandlers();
	}
	
	void OnDisable()
	{
		RemoveEventHandlers();
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("pushHerePressed", OnPushPressed);
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("pushHerePressed", OnPushPressed);
	}
	
	/// <summary>
	/// Stamps the start of the 24 hour window that GetCurrentPeriod counts from, and saves
	/// OpenedMech so the offer can later be restored as opened.
	/// </summary>
	private void OnPushPressed(EventArgs args)
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		player.SmugglerStepId = SmugglerStepIds.OpenedMech;
		player.DateBuySmuggler = DateTime.Now;
		player.SaveToDb();
		
		_boxOpened = true;
	}
	
	/// <summary>
	/// Returns the first unowned Cult mech found at the player's tier, then at higher tiers, then
	/// at lower tiers down to 0; returns null when all of them are owned.
	/// </summary>
	public static MechContext GetMechCult()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		MechConstructor constructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
		
		Dictionary<string, MechContext> allMechs = constructor.GetContexts(MechCorporation.Cult);
		
		// Five levels per tier: level 12 gives (12 - 1) / 5 = 2.
		int tierCurrent = (int)((player.Level - 1) / 5);

		int tierMax = tierCurrent;
		
		foreach (KeyValuePair<string,MechContext> kvp in allMechs)
		{
			if (kvp.Value.Body.Tier > tierMax)
				tierMax = (int)kvp.Value.Body.Tier;
		}
		
		MechContext TargetMech = null;
		
		// The check comes before the lookup, so a hit on the last upward tier is returned by the
		// downward loop's first check or by the final return.
		for (int i = tierCurrent; i <= tierMax; i++)
		{
			if (TargetMech != null)
				return TargetMech;
			
			TargetMech = GetMechCult(allMechs, i);
		}
		
		for (int i = tierCurrent - 1; i >= 0; i--)
		{
			if (TargetMech != null)
				return TargetMech;
			
			TargetMech = GetMechCult(allMechs, i);
		}

		return TargetMech;
	}
	
	/// <summary>
	/// Returns the first mech of exactly this tier whose Name matches no entry in player.Mechs, or
	/// null.
	/// </summary>
	private static MechContext GetMechCult(Dictionary<string, MechContext> mechs, int tierCurrent)
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		List<MechContext> playerMechs = player.Mechs;
		
		foreach (KeyValuePair<string,MechContext> kvp in mechs)
		{
			if (tierCurrent == kvp.Value.Body.Tier)
			{
				bool playerHaveItem = false;
				
				foreach (MechContext playerItem in playerMechs)
				{
					if (playerItem.Name == kvp.Value.Name)
					{
						playerHaveItem = true;
						break;
					}
				}
				
				if (!playerHaveItem)
					return kvp.Value;
			}
		}
		
		return null;
	}
	
	private void Update()
	{
		if (!_update)
			return;
		
		if (!_boxOpened)
			return;
		
		TimeSpan currentPeriod = GetCurrentPeriod();
		
		if (currentPeriod <= TimeSpan.Zero)
		{
			BuyFor();
		}
		else
		{
			// Each part is padded to two digits: 5h 3m 9s shows as 05:03:09.
			Time.text = string.Format("{0}:{1}:{2}", (currentPeriod.Hours < 10 ? "0" : string.Empty)+currentPeriod.Hours, 
				                                     (currentPeriod.Minutes < 10 ? "0" : string.Empty)+currentPeriod.Minutes, 
				                                     (currentPeriod.Seconds < 10 ? "0" : string.Empty)+currentPeriod.Seconds);
		}
	}
	
	/// <summary>
	/// The result is 24 hours minus the time since DateBuySmuggler, so an offer opened 20 hours ago
	/// leaves 4 hours; a cleared DateTime.MinValue gives a large negative span, which reads as
	/// expired.
	/// </summary>
	public static TimeSpan GetCurrentPeriod()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		DateTime datePay = player.DateBuySmuggler;

		DateTime dateNow = DateTime.Now;
		
		TimeSpan currentPeriod = PERIOD - (dateNow - datePay);

		return currentPeriod;
	}

	private void OnBuyClicked()
	{
		if (_selectedMech == null)
			return;
		
		MechContext context = _selectedMech;

		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		int price = context.Body.HardCurrency;
				
		// The deduction is persisted by the SaveToDb call inside Buy.
		if (price <= player.HardCurrency)
		{
			player.HardCurrency -= price;

			Buy(context);
			
			GoogleAnalytics.SendEvent("Smuggler", "Buy", context.Body.Name, price);
			
			EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		}
		else
		{
			EventDispatcher.Instance.Dispatch("notEnoughMaterialX", 
			                                  new GoToStoreEventArgs(() => { EventDispatcher.Instance.Dispatch("closeSmuggler", null); }));
		}
	}
	
	private void Buy(MechContext context)
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		player.Mechs.Add(context);
		// The new mech is last in the list, so Count - 1 makes it the current one.
		player.CurrentMechIndex = player.Mechs.Count-1;
		
		// There are two upgrade slots per weapon index: left index 1 sets slot 2 and right index 1
		// sets slot 3.
		player.CurrentMechContext.WeaponUpgrades[(int)player.CurrentMechContext.LeftWeaponIndex * 2] = 5;
		player.CurrentMechContext.WeaponUpgrades[(int)player.CurrentMechContext.RightWeaponIndex * 2 + 1] = 5;
		player.CurrentMechContext.UpgradeLevel = 5; 
				
		player.SaveToDb();
		
		EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(player.CurrentMechContext));
		
		BuyFor();
	}
	
	private void SetActiveBuyFor(bool active)
	{
		Time.gameObject.SetActive(active);
		BuyButton.SetActive(active);
		BuyedButton.SetActive(!active);
	}
	
	/// <summary>
	/// Ends the offer after a purchase or an expiry alike: it clears the date, resets the step to
	/// Default, and stops Update so that this runs once.
	/// </summary>
	private void BuyFor()
	{
		SetActiveBuyFor(false);
		
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		player.DateBuySmuggler = DateTime.MinValue;
		
		player.SmugglerStepId = SmugglerStepIds.Default;
					
		player.SaveToDb();
		
		string currenMech = PlayerPrefs.GetString("CurrentMeachForSearch");
		
		if (currenMech != string.Empty) 
		{
			GoogleAnalytics.SendEvent("Smuggler", "Offer Expires", currenMech, 0);	
		}		
		
		_buyFor = true;
		
		_update = false;
	}
}
