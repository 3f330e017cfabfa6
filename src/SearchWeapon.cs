/*
 * First step of the smuggler flow. A cult mech is picked from the list through
 * "smugglerMechItemClicked", and its name is stored under "SmagglerMech". Starting the search then
 * costs 20 hard currency, saves the "weaponSearching" step with the current time, and hands over
 * to the PeriodBuyWeapon countdown. The search controls are shown only while some cult mech still
 * has an un-upgraded weapon or a mech has just been picked.
 */
using UnityEngine;
using System;

public class SearchWeapon : NextButton
{
	public const int HC_PRICE = 20;
	public UILabel TimeSerch;
	public UILabel PriceHardCurrency;
	public GameObject SearchGroup;
	public GameObject NotSearchGroup;
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "smugglerMechItemClicked", OnMechItemClicked );
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "smugglerMechItemClicked", OnMechItemClicked );
	}
	
	void Awake()
	{
		// Handlers are registered for the whole life of the object, so clicks are received even
		// while it is disabled.
		AddEventHandlers();
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	private void OnEnable()
	{
		bool flag = GetFlagWeapon();
	
		SetActiveGroup( flag );
		TimeSpan period = PeriodBuyWeapon.GetPeriod;
		// Shows the countdown length of PeriodBuyWeapon, which is "08:00:00".
		TimeSerch.text = String.Format("{0:00}:{1:00}:{2:00}", period.Hours, period.Minutes, period.Seconds );
		PriceHardCurrency.text = HC_PRICE.ToString();
	}
	
	private void SearchWeaponStart()
	{
		// Both the stored mech name and a mech picked in this session are required.
		if ( PlayerPrefs.GetString("SmagglerMech", string.Empty ) == string.Empty || _curentMechItem == null )
		{
			return;
		}
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		if ( HC_PRICE <= player.HardCurrency )
		{
			PlayerPrefs.SetInt("SmagglerStep",2);
			ClickNextStep();
			player.HardCurrency -= HC_PRICE;
			player.SmugglerStepId = "weaponSearching";
			player.DateBuySmuggler = DateTime.Now;
			player.SaveToDb();
			
			// The name of the first un-upgraded weapon is stored for later analytics labels in
			// PeriodBuyWeapon and FoundNewWeapon.
			var weapons = _curentMechItem.Weapons;
			for ( int i = 0; i < weapons.Count; i++ )
			{
				uint level = _curentMechItem.WeaponUpgrades[i * 2];
				if ( level == 0 )
				{
					GoogleAnalytics.SendEvent("Smuggler","Search",StringLocalization.Instance.Get( weapons[i].Description ),HC_PRICE);
					PlayerPrefs.SetString("CurrentWeaponForSearch", StringLocalization.Instance.Get( weapons[i].Description ) );
					break;
				}
			}
		}
		else
		{
			EventDispatcher.Instance.Dispatch( "notEnoughMaterialX",
				new GoToStoreEventArgs(() =>
                   	{
                   		EventDispatcher.Instance.Dispatch( "closeSmuggler", null );
					}) );
		}
	}
	
	private void OnMechItemClicked( System.EventArgs args )
	{
		// Any other payload, null included, hides the search group.
		var youItem = args as ItemClickedEventArgs<SmugglerMechItem>;
		if ( youItem != null ) {
			_curentMechItem = youItem.Item.Context;
			PlayerPrefs.SetString("SmagglerMech", _curentMechItem.Name);
			SetActiveGroup( true );
		}
		else {
			SetActiveGroup( false );
		}
	}
	
	private void SetActiveGroup( bool active )
	{
		SearchGroup.SetActive( active );
		NotSearchGroup.SetActive( !active );
	}
	
	private bool GetFlagWeapon()
	{
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		// Returns true as soon as any cult mech has a weapon whose first upgrade entry is 0.
		foreach ( var mech in player.Mechs )
		{
			if ( mech.Body.Corporation == MechCorporation.Cult )
			{
			    var weapons = mech.Weapons;
				for ( int i = 0; i < weapons.Count; i++ )
				{
					uint level = mech.WeaponUpgrades[i * 2];
					if ( level == 0 )
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	private MechContext _curentMechItem;
}
