using UnityEngine;
using System;
using System.Linq ;
using Assets.Scripts.Network ;
using PlayerIOClient ;

/// <summary>
/// Manages power-up slots 0 (A) and 1 (B) in ChosenPowerUps, where null marks an empty slot.
/// _selectedPowerUp and _slot follow the last "powerupPanelPowerUpInfo" event.
/// </summary>
public class PowerUpPanelView : MonoBehaviour , IEventListener {

	/// <summary>
	/// Vista del panel de info
	/// </summary>
	public GameObject InfoPowerUp; 

	/// <summary>
	/// Nombre del power up seleccionado.
	/// </summary>
	public UILabel PowerUpName;

	/// <summary>
	/// Descripcion del power up seleccionado.
	/// </summary>
	public UILabel PowerUpDescription;

	/// <summary>
	/// Precio en creditos del power up seleccionado.
	/// </summary>
	public UILabel SoftCurrencyPrice;

	/// <summary>
	/// Precio en materialX del power up seleccionado.
	/// </summary>
	public UILabel HardCurrencyPrice;

	/// <summary>
	/// Icono de precio en creditos del power up seleccionado.
	/// </summary>
	public UISprite SoftCurrencySprite;


	/// <summary>
	/// Icono de precio en materialX del power up seleccionado.
	/// </summary>
	public UISprite HardCurrencySprite;

	/// <summary>
	/// Icono de precio en creditos del power up seleccionado.
	/// </summary>
	public GameObject SoftCurrencyGroup;
	
	
	/// <summary>
	/// Icono de precio en materialX del power up seleccionado.
	/// </summary>
	public GameObject HardCurrencyGroup;

	/// <summary>
	/// Botón de equipar.
	/// </summary>
	public GameObject EquipButton ; 

	/// <summary>
	/// Botón de equipar desactivado.
	/// </summary>
	public GameObject EquipDeactiveButton;

	/// <summary>
	/// Label de texto de equipar.
	/// </summary>
	public UILabel EquipLabel;

	/// <summary>
	/// Ícono de power up del slot A.
	/// </summary>
	public UISprite SlotAIcon ;

	/// <summary>
	/// Ícono de power up del slot B.
	/// </summary>
	public UISprite SlotBIcon ;

	/// <summary>
	/// Power up seleccionado
	/// </summary>
	private PowerUpContext _selectedPowerUp ;

	/// <summary>
	/// Slot al que se le está cambiando el power up.
	/// </summary>
	private int _slot ; 


	/// <summary>
	/// Handlers de los eventos.
	/// </summary>
	public void AddEventHandlers()
	{

		// Handlers are added in Awake and removed in OnDestroy, so they keep receiving events
		// while the panel is inactive.
		EventDispatcher.Instance.AddEventHandler ("powerupItemClicked", OnPowerUpItemClicked);

		// Panel
		EventDispatcher.Instance.AddEventHandler ("powerupPanelPowerUpInfo", OnPowerUpPanelInfo);
		
	}
		

	/// <summary>
	/// Handlers de los eventos.
	/// </summary>
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler ("powerupItemClicked", OnPowerUpItemClicked);
		
		// Panel
		EventDispatcher.Instance.RemoveEventHandler ("powerupPanelPowerUpInfo", OnPowerUpPanelInfo);
	}
	
	/// <summary>
	/// Al hacer click en un slot de power-up, mostrar el panel de upgrade, deseleccionar 
	/// todos los items seleccionados (en caso de haber alguno seleccionado) y mostrar el
	/// power-up actualmente seleccionado (En nulo si se hace click en un slot vacio).
	/// </summary>
	/// <param name="slot">Slot en el que se hizo el click.</param>
	private void PowerUpSelected(int slot)
	{
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("UpgradePowerUpPanel"));
		
		EventDispatcher.Instance.Dispatch("powerupDeselectAll", new EventArgs());
		
		// Check si hay un power up seleccionado en ese slot, para mostrar el PowerUp en el panel de info.
		if (PlayerIONetwork.Instance.Player.ChosenPowerUps.Count - 1 >= slot && PlayerIONetwork.Instance.Player.ChosenPowerUps[slot] != null)
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(PlayerIONetwork.Instance.Player.ChosenPowerUps[slot], slot));
		else // Mostrar panel vacio
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(null, slot));
	}
	
	private void WeaponSelected(WeaponSlot slot)
	{
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("UpgradeWeaponPanel"));

		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player ; 
		MechContext mechContext = player.Mechs[player.CurrentMechIndex] ;

		int weaponIndex = mechContext.LeftWeaponIndex ; 
		if(slot == WeaponSlot.Right)
			weaponIndex = mechContext.RightWeaponIndex ; 
		WeaponContext weaponContext = mechContext.Weapons[weaponIndex] ; 
		// Upgrades are stored two per weapon at 2 * weaponIndex + (int)slot. For example, weapon 3
		// with a slot value of 1 reads entry 7.
		int weaponUpgradesCount = (int)mechContext.WeaponUpgrades[2 * weaponIndex + (int)slot] ; 

		EventDispatcher.Instance.Dispatch ("weaponPanelWeaponInfo", new WeaponPanelWeaponInfoEventArgs (weaponContext, weaponUpgradesCount, slot)) ;
		EventDispatcher.Instance.Dispatch ("weaponPanelWeaponUpdate", new WeaponPanelWeaponInfoEventArgs (weaponContext, weaponUpgradesCount, slot)) ;
		


	}

	/// <summary>
	/// Antes de que el objeto sea activado
	/// </summary>
	private void Awake() 
	{
		AddEventHandlers();
	}

	/// <summary>
	/// Cuando se activa el script.
	/// </summary>
	void OnEnable ()
	{

		// Slot A
		PowerUpContext slotA = PlayerIONetwork.Instance.Player.ChosenPowerUps[ 0 ];	 
		// ChosenPowerUps[0] and [1] are read directly, so the list must hold at least two entries.
		if (slotA != null) // Slot ocupado.
		{
			SlotAIcon.spriteName = slotA.Icon;
		}
		else // Slot vacío.
		{
			SlotAIcon.spriteName = "icon-pwr-empty";
		}

		SlotAIcon.MakePixelPerfect();

		// Slot B
		PowerUpContext slotB = PlayerIONetwork.Instance.Player.ChosenPowerUps[ 1 ];
		if (slotB != null) // Slot ocupado
		{
			SlotBIcon.spriteName = slotB.Icon;
		}
		else // Slot vacío
		{
			SlotBIcon.spriteName = "icon-pwr-empty";
		}


		// The info panel stays hidden until an item is clicked.
		InfoPowerUp.SetActive (false) ; 

		SlotBIcon.MakePixelPerfect();

	}

	/// <summary>
	/// Quitar el listener de eventos
	/// </summary>
	private void OnDestroy() 
	{
		RemoveEventHandlers();
	}

	/// <summary>
	/// Al hacer click en un item de power-up, deseleccionar slots y mostrar power up seleccionado
	/// </summary>
	/// <param name="args">Item clickeado</param>
	private void OnPowerUpItemClicked(EventArgs args) 
	{		
		// Hacer visible el panel
		InfoPowerUp.SetActive (true) ; 

		// args must be ItemClickedEventArgs<PowerUpItem>; any other type makes the cast null and
		// the next line throws.
		ItemClickedEventArgs<PowerUpItem> powerUpClickedArgs = args as ItemClickedEventArgs<PowerUpItem> ; 
		_selectedPowerUp = powerUpClickedArgs.Item.Context;

		// _selectedPowerUp is assigned first because EquipButtonActive reads it.
		EquipButtonActive () ; 

		// Dispatch del power-up seleccionado para que sea mostrado en el Panel de Info.
		EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(_selectedPowerUp, _slot));
	}




	/// <summary>
	/// Spare copies are the owned count minus copies already in any slot. The button is enabled if
	/// a spare remains, or to unequip the copy already in _slot. For example, owning 2 with both
	/// slots holding it leaves 0 spare.
	/// </summary>
	private void EquipButtonActive() 
	{
		PowerUpContext powerUpToCheckA = PlayerIONetwork.Instance.Player.ChosenPowerUps [ _slot ];
		string idPowerUpToCheckA = string.Empty;
		
		if (powerUpToCheckA != null) 
		{
			idPowerUpToCheckA = powerUpToCheckA.Id;
		}
		
		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player ; 
		int NumeroPCA = player.GetCountFor (_selectedPowerUp.Id);
		
		int NumeroPCS = player.ChosenPowerUps .Count (o => o != null && o.Id == _selectedPowerUp.Id);
		
		NumeroPCA -= NumeroPCS;
		
		if (NumeroPCA > 0 || idPowerUpToCheckA == _selectedPowerUp.Id) 
		{
			EquipButton.SetActive(true) ; 
			EquipDeactiveButton.SetActive(false) ; 
			
			if(idPowerUpToCheckA == _selectedPowerUp.Id)
			{
				EquipLabel.text = StringLocalization.Instance.Get ("Han-UpgradePowerUpPanel-unequip");
			}
			else
			{
				EquipLabel.text = StringLocalization.Instance.Get("Han-UpgradePowerUpPanel-equip");
			}
		} 
		else 
		{
			EquipButton.SetActive(false) ; 
			EquipDeactiveButton.SetActive(true) ; 
		}
	}
	
	/// <summary>
	/// Equips only if a copy remains after subtracting those in slots A and B. For example, owning
	/// 1 that is already in slot A leaves 0, so slot B is not changed.
	/// </summary>
	private void EquipPowerUp (PowerUpContext context)
	{
		string idPowerUpToEquip = context.Id;
		
		PowerUpContext powerUpToCheckA = PlayerIONetwork.Instance.Player.ChosenPowerUps [ 0 ];
		PowerUpContext powerUpToCheckB = PlayerIONetwork.Instance.Player.ChosenPowerUps [ 1 ];
		string idPowerUpToCheckA = string.Empty;
		string idPowerUpToCheckB = string.Empty;
		
		if (powerUpToCheckA != null) 
		{
			idPowerUpToCheckA = powerUpToCheckA.Id;
		}
		
		if (powerUpToCheckB != null) 
		{
			idPowerUpToCheckB = powerUpToCheckB.Id;
		}
		
		int NumeroPCA = PlayerIONetwork.Instance.Player.GetCountFor (idPowerUpToEquip);
		if (idPowerUpToEquip == idPowerUpToCheckA) 
		{
			NumeroPCA = NumeroPCA - 1;
		}
		
		if (idPowerUpToEquip == idPowerUpToCheckB) 
		{
			NumeroPCA = NumeroPCA - 1;
		}
		
		if (NumeroPCA > 0)
		{
			PlayerIONetwork.Instance.Player.ChosenPowerUps [_slot] = context;
			EventDispatcher.Instance.Dispatch("powerupItemSelect", new PowerUpItemSelectEventArgs (idPowerUpToEquip));
			
			PlayerIONetwork.Instance.Player.SaveToDb();
			
			EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(3, null));
		}

		// The info refresh and the analytics event are sent even when nothing was equipped.
		EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(context, _slot));

		GoogleAnalytics.SendEvent("Power-Up", "Equip", StringLocalization.Instance.Get(context.Name), 0);
	}

	private void UnEquipPowerUp (PowerUpContext context)
	{
		string idPowerUpToUnEquip = context.Id;
		PowerUpContext powerUpToCheck = PlayerIONetwork.Instance.Player.ChosenPowerUps [ _slot ];
		string idPowerUpToCheck = string.Empty;
		
		if (powerUpToCheck != null) 
		{
			idPowerUpToCheck = powerUpToCheck.Id;
		}
		
		// Clears the slot only if it holds this same power-up and at least one copy is owned.
		if (idPowerUpToUnEquip == idPowerUpToCheck && PlayerIONetwork.Instance.Player.GetCountFor (idPowerUpToUnEquip)>0)
		{
			PlayerIONetwork.Instance.Player.ChosenPowerUps [_slot] = null;
			EventDispatcher.Instance.Dispatch("PowerUpUnEquip", new PowerUpItemSelectEventArgs (idPowerUpToUnEquip));
			
			PlayerIONetwork.Instance.Player.SaveToDb();
		}

		EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(context, _slot));
		GoogleAnalytics.SendEvent("Power-Up", "UnEquip", StringLocalization.Instance.Get(context.Name), 0);
	}

	/// <summary>
	/// Al equipar el powerup en el ultimo panel
	/// </summary>
	/// <param name="args">Los pqueños argumentos enviados en el evento.</param>
	private void OnPowerUpPanelInfo(EventArgs args) 
	{
		// args de tipo PowerUpPanelPowerUpInfo
		PowerUpPanelPowerUpInfo powerUpInfoArgs = args as PowerUpPanelPowerUpInfo;
		PowerUpContext context = powerUpInfoArgs.Context ;  

		// Check si el panel de info esta vacio o no.


		if (context != null) 
		{
			// Check si el power-up seleccionado estaba equipado y se eligio el slot del otro power up
			// Deseleccionar actual y seleccionar el anterior
			// Ej.: Estaba equipado en Slot A y se eligio el Slot B;  el actual de Slot B se deselecciona.
			PowerUpContext powerUpOtherSlotToCheck = PlayerIONetwork.Instance.Player.ChosenPowerUps [ 1 - powerUpInfoArgs.Slot];
			string idPowerUpOtherSlotToCheck = string.Empty;
			
			if (powerUpOtherSlotToCheck != null) 
			{
				idPowerUpOtherSlotToCheck = powerUpOtherSlotToCheck.Id;
			}
			
			// The item highlight is restored only when the power-up is owned, not in the other
			// slot, and equipped in this slot.
			if (PlayerIONetwork.Instance.Player.GetCountFor (context.Id)>0 && context.Id != idPowerUpOtherSlotToCheck)
			{
				PowerUpContext powerUpToCheck = PlayerIONetwork.Instance.Player.ChosenPowerUps [ powerUpInfoArgs.Slot];
				string idPowerUpToCheck = string.Empty;
				
				if (powerUpToCheck != null) 
				{
					idPowerUpToCheck = powerUpToCheck.Id;
				}
				
				if(context.Id == idPowerUpToCheck)
				{				
					EventDispatcher.Instance.Dispatch("powerupDeselectAll", new EventArgs());
					EventDispatcher.Instance.Dispatch("powerupItemSelect", new PowerUpItemSelectEventArgs (context.Id));
				}
			}

			// Nombre y descripcion del power up seleccionado
			PowerUpName.text = StringLocalization.Instance.Get(context.Name);
					PowerUpDescription.text = StringLocalization.Instance.Get(context.LongDescription);
			
			// Precios
			SoftCurrencyPrice.text = context.SoftCurrency.ToString();
			HardCurrencyPrice.text = context.HardCurrency.ToString();

			// A price group with a zero price is hidden.
			HardCurrencyGroup.SetActive( context.HardCurrency != 0 );
			SoftCurrencyGroup.SetActive( context.SoftCurrency != 0 );

			RepositionPowerUp(SoftCurrencyPrice,SoftCurrencySprite);
			RepositionPowerUp(HardCurrencyPrice,HardCurrencySprite);
		}
		// Mostrar panel vacio
		else
		{
			Debug.Log ("dont choosen ") ; 
			InfoPowerUp.SetActive (false) ; 
		}

		// These are updated last, including with a null context, so later equip and buy clicks act
		// on this slot.
		_selectedPowerUp = powerUpInfoArgs.Context;
		_slot = powerUpInfoArgs.Slot;
	}

	/// <summary>
	/// Si se hace click en el boton equipar, debe desequipar el power up si es que esta eqipado en ese slot o bien equiparlo en el slot, si es que no
	/// estaba equipado en ese slot
	/// </summary>
	private void OnEquipClicked() 
	{
		PowerUpContext powerUpToCheckA = PlayerIONetwork.Instance.Player.ChosenPowerUps [ _slot ];
		string idPowerUpToCheckA = string.Empty;
		
		if (powerUpToCheckA != null) 
		{
			idPowerUpToCheckA = powerUpToCheckA.Id;
		}

		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player ; 
		int NumeroPCA = player.GetCountFor (_selectedPowerUp.Id);

		int NumeroPCS = player.ChosenPowerUps .Count (o => o != null && o.Id == _selectedPowerUp.Id);

		NumeroPCA -= NumeroPCS;
		
		// Same condition as EquipButtonActive. The label is switched to the opposite action before
		// the toggle runs.
		if (NumeroPCA > 0 || idPowerUpToCheckA == _selectedPowerUp.Id) 
		{
			if(idPowerUpToCheckA == _selectedPowerUp.Id)
			{
				EquipLabel.text = StringLocalization.Instance.Get ("Han-UpgradePowerUpPanel-equip");
				UnEquipPowerUp(_selectedPowerUp);
				// Slot icons change even if EquipPowerUp declined. Slot indices other than 0 and 1
				// have no icon.
				if (_slot == 0)
				{
					SlotAIcon.spriteName = "icon-pwr-empty";
					SlotAIcon.MakePixelPerfect();
				}
				else if (_slot == 1)
				{
					SlotBIcon.spriteName = "icon-pwr-empty";
					SlotBIcon.MakePixelPerfect();
				}
			}
			else
			{
				EquipLabel.text = StringLocalization.Instance.Get("Han-UpgradePowerUpPanel-unequip");
				EquipPowerUp(_selectedPowerUp);
				if (_slot == 0)
				{
					SlotAIcon.spriteName = _selectedPowerUp.Icon;
					SlotAIcon.MakePixelPerfect();
				}
				else if (_slot == 1)
				{
					SlotBIcon.spriteName = _selectedPowerUp.Icon;
					SlotBIcon.MakePixelPerfect();
				}
			}
		}
	}

	private void OnBuyClicked() 
	{
		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player;
		// Both prices are checked before anything is deducted. When both currencies are short,
		// only "notEnoughCredits" is dispatched.
		if (_selectedPowerUp.SoftCurrency <= player.SoftCurrency && _selectedPowerUp.HardCurrency <= player.HardCurrency)
		{
			player.SoftCurrency -= _selectedPowerUp.SoftCurrency;
			player.HardCurrency -= _selectedPowerUp.HardCurrency;
			player.AddPowerUpsCount(_selectedPowerUp.Id);
			
			// Runs after the count increases, so the equip button reflects the newly bought copy.
			EquipButtonActive ();
			player.SaveToDb();
			EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(4, null));

			if(_selectedPowerUp.HardCurrency != 0)
			{
				GoogleAnalytics.SendEvent("Power-Up", "Buy Premium", StringLocalization.Instance.Get(_selectedPowerUp.Name), _selectedPowerUp.HardCurrency);
			}
			else
			{
				GoogleAnalytics.SendEvent("Power-Up", "Buy Common", StringLocalization.Instance.Get(_selectedPowerUp.Name), 0);
			}
		}
		else if(_selectedPowerUp.SoftCurrency > player.SoftCurrency)
		{
			EventDispatcher.Instance.Dispatch("notEnoughCredits");
		}
		else if(_selectedPowerUp.HardCurrency > player.HardCurrency)
		{
			EventDispatcher.Instance.Dispatch("notEnoughMaterialX");
		}
	}


	/// <summary>
	/// Centres the icon and price around x = 0. For example, text width 40 and sprite 20 give
	/// sprite x = -(30 + 5) = -35 and text x = 5 + (-35 + 20) = -10.
	/// </summary>
	private void RepositionPowerUp(UILabel text ,UISprite picture)
	{
		float textScale =  text.transform.localScale.x * text.relativeSize.x ; 
		float spriteScale = picture.transform.localScale.x ; 

		Vector3 oldPosition = picture.transform.localPosition ; 
		oldPosition.x = -((textScale + spriteScale) / 2.0f + 5.0f);
		picture.transform.localPosition = oldPosition ; 

		oldPosition = text.transform.localPosition ; 
		oldPosition.x = 5.0f + ( picture.transform.localPosition.x + spriteScale) ;
		text.transform.localPosition = oldPosition ; 
	}
}
