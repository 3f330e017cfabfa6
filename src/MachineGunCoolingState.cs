/*
 * Machine-gun cooling state. Each Update lowers Heat at the context's cooling rate, hides the
 * restore button once heat falls past the 80-point threshold and returns to Idle at zero. A press
 * resumes Firing at the current heat, and a bought restore zeroes heat and goes Idle. Blocking
 * zeroes heat and parks the gun in Blocked with this state as the return target.
 */
using UnityEngine;

public class MachineGunCoolingState : IWeaponState
{
    /// <summary>
    /// Scaled by 100 this gives the 80-point heat threshold: Firing shows the restore button at it
    /// and Cooling hides the button below it.
    /// </summary>
    public const float ShowRestoreButtonLimit = 0.80f;  // If greater that this and falls below show restore button
    private GameWeapon _weapon;
	
	public MachineGunCoolingState(GameWeapon weapon)
	{
		_weapon = weapon;		
	}

	public void Update()
    {
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
        bool weaponHeatNeedsUpdate = machineGunWeapon.Heat > (ShowRestoreButtonLimit * 100.0f);

        WeaponContext context = machineGunWeapon.GetContext();
        // A larger RechargeSupportBoost slows cooling: CoolPerSecond 40, boost 2 and a 0.5 s frame
        // drop heat by 10.
        machineGunWeapon.Heat -= (context.CoolPerSecond / PlayerIONetwork.Instance.Player.RechargeSupportBoost) * Time.deltaTime;

        // This is true only on the frame heat crosses from above 80 to 80 or below, so the hide
        // event is sent once per descent.
        if (weaponHeatNeedsUpdate && machineGunWeapon.Heat <= (ShowRestoreButtonLimit * 100.0f))
        {
            EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));
        }

        if (machineGunWeapon.Heat <= 0.0f)
		{
            machineGunWeapon.Heat = 0.0f;
			machineGunWeapon.SetCurrentState(machineGunWeapon.GetState((int)MachineGunStateType.Idle));
		}

		float weaponReloadBar = machineGunWeapon.Heat / 100.0f;
		EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, weaponReloadBar)); 
    }
    
	public void OnPress()
	{
		EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
		EventDispatcher.Instance.Dispatch("targetBegin", null);
		_weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Firing));
    }
	
	public void OnRelease()
	{
	}

    public void OnRestore()
    {
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
        machineGunWeapon.Heat = 0.0f;
		
		EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));
		machineGunWeapon.SetCurrentState(machineGunWeapon.GetState((int)MachineGunStateType.Idle));

        GoogleAnalytics.SendEvent("Weapon",  "Buy Cooldown", "Machine Gun", 1L); 
    }

    public void OnBlock()
    {
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
        // With heat at zero, a return here after unblocking reaches Idle on the first Update.
        machineGunWeapon.Heat = 0.0f;

        IWeaponState blockedState = _weapon.GetState((int)MachineGunStateType.Blocked);
        (blockedState as MachineGunBlockedState).ReturnState = this;
        
        _weapon.SetCurrentState(blockedState); 
    }

    public void OnUnBlock()
    {
    }
}
