/*
 * Runs the reveal-and-offer step of the smuggler flow. Init picks the first un-upgraded weapon of
 * the mech stored under "SmagglerMech", fills the labels and shows the box. When the box is
 * pushed, the "pushHerePressed" event saves the "openedWeapon" step, stamps DateBuySmuggler and
 * starts a 24-hour countdown in Update. The offer ends through BuyFor, either when the player buys
 * or when the countdown reaches zero. BuyFor clears the PlayerPrefs keys and the player's smuggler
 * state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;

public class FoundNewWeapon : MonoBehaviour, IEventListener
{
	public UILabel Name;
	public UILabel Time;
	public UILabel Price;
	public UILabel Text;
	public UISprite Preview;
	public GameObject BuyButton;
	public GameObject BuyedButton;
	public UIAtlas[] WeaponPreviewAtlas;
	public BoxAnimation BoxAnimation;
	
	/// <summary>
	/// This is the length of the offer window, counted from DateBuySmuggler.
	/// </summary>
	private static TimeSpan PERIOD = new TimeSpan( 24, 0, 0 );
	public static TimeSpan GetPeriod
	{
		get { return PERIOD; }
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "pushHerePressed", OnPushPressed );
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "pushHerePressed", OnPushPressed );
	}
	
	/// <summary>
	/// This handler starts the offer window by setting DateBuySmuggler to now, and it enables the
	/// countdown in Update through _boxOpened.
	/// </summary>
	private void OnPushPressed( EventArgs args )
	{
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		
		player.SmugglerStepId = "openedWeapon";
		player.DateBuySmuggler = DateTime.Now;
		player.SaveToDb();
		
		_boxOpened = true;
	}
	
	public void Init( bool opened )
	{
		_boxOpened = opened;
		// If the box was already opened on a previous visit, the box animation stays hidden and
		// only the offer is shown.
		BoxAnimation.gameObject.SetActive( !opened );
		
		// GetWeaponForCult also sets _selectedMech, which the skin lookup below depends on, so it
		// must run first.
		_selectedWeapon = GetWeaponForCult();
		if ( _selectedWeapon != null ) {
			if ( !opened ) {
				BoxAnimation.Close();
			}
			Name.text = _selectedWeapon.Name;
			Price.text = _selectedWeapon.HardCurrency.ToString();
			Text.text = StringLocalization.Instance.Get( _selectedWeapon.Description );
			
			string skinId = _selectedMech.SkinId;
			var skin = _selectedWeapon.Skins.Find( s => s.Id == skinId );
			
			Debug.LogWarning( _selectedMech.Body.Corporation );
			
			if ( skin != null ) {
				// The preview atlas is chosen by using the weapon Type as an index into
				// WeaponPreviewAtlas.
				Preview.atlas = WeaponPreviewAtlas[ _selectedWeapon.Type ];
				Preview.spriteName = skin.PreviewIcon;
			}
			
			SetActiveBuyFor( true );
		}
		
		gameObject.SetActive( true );
		
		// This re-arms the countdown, which BuyFor switches off.
		_update = true;
	}
	
	private void OnEnable()
	{
		AddEventHandlers();
	}
	
	private void OnDisable()
	{
		RemoveEventHandlers();
	}
	
	/// <summary>
	/// Returns null if no mech name is stored, if the player owns no mech with that name, or if
	/// every weapon's upgrade entry is nonzero. Otherwise it returns the first weapon with level 0
	/// and saves its index under "SmagglerWeapon" for OnBuyClicked.
	/// </summary>
	public WeaponContext GetWeaponForCult()
	{
		string mechName = PlayerPrefs.GetString("SmagglerMech", string.Empty );
		if( mechName == string.Empty )
		{
			return null;
		}
	
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		List<MechContext> mechs = player.Mechs;
		
		_selectedMech = null;
		foreach ( MechContext mech in mechs )
		{
			if ( mech.Name == mechName ) {
				_selectedMech = mech;
				break;
			}
		}
		
		if ( _selectedMech == null )
		{
			return null;
		}
		
		List<WeaponContext> weapons = _selectedMech.Weapons;
		int indexWeapon = -1;
		for( int i = 0; i < weapons.Count; i++ )
		{
			// WeaponUpgrades holds two entries per weapon, so weapon i begins at index i*2. For
			// example, weapon 2 reads entry 4.
			uint level = _selectedMech.WeaponUpgrades[i * 2];
			if ( level == 0 )
			{
				PlayerPrefs.SetInt("SmagglerWeapon",i);
				indexWeapon = i;
				break;
			}
		}
		
		return indexWeapon == -1 ? null : weapons[indexWeapon];
	}
	
	private void Update()
	{
		if( _boxOpened == false )
		{
			return;
		}
		
		if( _update == false )
		{
			return;
		}
		
		// Once the window has run out, the offer expires through BuyFor, which also sets _update
		// to false so this runs only once.
		TimeSpan period = GetCurrentPeriod();
		if( period <= TimeSpan.Zero )
		{
			BuyFor();
		}
		else
		{
			// Each part is padded to two digits. For example, 5 h 3 min 9 s shows as "05:03:09".
			Time.text = string.Format( "{0}:{1}:{2}",
				( period.Hours < 10 ? "0" : string.Empty ) + period.Hours,
				( period.Minutes < 10 ? "0" : string.Empty ) + period.Minutes,
				( period.Seconds < 10 ? "0" : string.Empty ) + period.Seconds );
		}
	}
	
	public static TimeSpan GetCurrentPeriod()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		DateTime dateBuySmuggler = player.DateBuySmuggler;
		DateTime now = DateTime.Now;
		// Returns the time left as 24 h minus the time elapsed. For example, if the box was opened
		// 20 h ago, 4 h is left. After BuyFor resets the date to DateTime.MinValue, the result is
		// negative.
		TimeSpan currentPeriod = PERIOD - (now - dateBuySmuggler);
		
		return currentPeriod;
	}
	
	private void OnBuyClicked()
	{
		if ( _selectedMech != null ) {		
			var playerIoInstance = PlayerIONetwork.Instance;
			SyncPlayer player = playerIoInstance.Player;
			int index = PlayerPrefs.GetInt("SmagglerWeapon",-1);
			int price = _selectedWeapon.HardCurrency;
			// The purchase needs enough hard currency and a saved weapon index. If there is enough
			// currency but no index, nothing happens.
			if ( price <= player.HardCurrency && index > -1)
			{			
				// Both upgrade entries of the chosen weapon are set to 5.
				_selectedMech.WeaponUpgrades[index * 2] = 5;
				_selectedMech.WeaponUpgrades[index * 2 + 1] = 5;
				player.HardCurrency -= price;
				player.SaveToDb();
				EventDispatcher.Instance.Dispatch( "robotChosenToEquip",
					new RobotChosenForEquipEventArgs( player.CurrentMechContext ) );
				
				BuyFor();
				GoogleAnalytics.SendEvent("Smuggler","Buy",StringLocalization.Instance.Get( _selectedWeapon.Description ),price);
				GoogleAnalytics.SendEvent("Weapon","Buy", _selectedMech.Body.Name,0);
			}
			else
			{
				if ( price > player.HardCurrency )
				{
					// The dispatched callback closes the smuggler screen when it is invoked.
					EventDispatcher.Instance.Dispatch( "notEnoughMaterialX",
						new GoToStoreEventArgs(() =>
	                   	{
	                   		EventDispatcher.Instance.Dispatch( "closeSmuggler", null );
						}) );
				}
			}
		}
	}
	
	private void SetActiveBuyFor( bool active )
	{
		Time.gameObject.SetActive( active );
		BuyButton.SetActive( active );
		BuyedButton.SetActive( !active );
	}
	
	private void BuyFor()
	{
		PlayerPrefs.SetInt("SmagglerWeapon",-1);
		PlayerPrefs.SetString("SmagglerMech", string.Empty );
		SetActiveBuyFor( false );
		var playerIoInstance = PlayerIONetwork.Instance;
		SyncPlayer player = playerIoInstance.Player;
		player.DateBuySmuggler = DateTime.MinValue;
		player.SmugglerStepId = "default";
		player.SaveToDb();
		
		// This analytics event is sent whenever a search weapon name is stored, whether BuyFor was
		// reached by purchase or by expiry.
		string weapon = PlayerPrefs.GetString("CurrentWeaponForSearch");
		if ( weapon != string.Empty )
		{
			GoogleAnalytics.SendEvent("Smuggler","Offer Expires",weapon,0);
		}
		
		_update = false;
	}
	
	private WeaponContext _selectedWeapon;
	private MechContext _selectedMech;
	private bool _update = true;
	bool _boxOpened = false;
}
