/*
 * Machine-gun firing state. Each Update adds heat, shows the restore button when heat climbs past
 * 80 and publishes heat as a 0 to 1 reload bar. At 100 the gun overheats: it sends stop, icon and
 * lockdown events and switches to Jammed. Releasing moves to Cooling, a bought restore zeroes heat
 * while firing continues, and blocking stops fire with Cooling as the return target.
 */
using UnityEngine;

public class MachineGunFiringState : IWeaponState
{
    private GameWeapon _weapon;
	
	public MachineGunFiringState(GameWeapon weapon)
	{
		_weapon = weapon;		
	}

	public void Update()
	{
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
		// Captured before heating so the show event fires only on the frame heat crosses 80: 79
		// heat plus 20 per second over 0.1 s gives 81 and sends it once.
		bool weaponHeatNeedsUpdate = machineGunWeapon.Heat < (MachineGunCoolingState.ShowRestoreButtonLimit * 100.0f);

        WeaponContext context = machineGunWeapon.GetContext();
        machineGunWeapon.Heat += context.HeatPerSecond * Time.deltaTime;

		if (weaponHeatNeedsUpdate && machineGunWeapon.Heat >= (MachineGunCoolingState.ShowRestoreButtonLimit * 100.0f))
		{
			EventDispatcher.Instance.Dispatch("showRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));
		}

        if (machineGunWeapon.Heat >= 100.0f)
        {
			EventDispatcher.Instance.Dispatch("weaponStope", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
			EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 1));
			EventDispatcher.Instance.Dispatch("targetStop", null);
            EventDispatcher.Instance.Dispatch("battleLockDownLoopOn", new BattleLockDownEventArgs(_weapon.Slot));
			EventDispatcher.Instance.Dispatch("reloadingBarChangeForeground", new BattleLockDownEventArgs(_weapon.Slot));
			_weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Jammed));
			// Held at 99 rather than 100, so the bar below reads 0.99. Heat stays at 99 through
			// the jam, so a return to Firing overheats again after one more point unless a restore
			// zeroed it.
			machineGunWeapon.Heat = 99.0f;
        }
		
		float weaponReloadBar = machineGunWeapon.Heat / 100.0f;
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, weaponReloadBar));
	}

    public void OnPress()
    {
    }
	
	public void OnRelease()
	{
		_weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Cooling));
		EventDispatcher.Instance.Dispatch("weaponStope", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
		EventDispatcher.Instance.Dispatch("targetStop", null);
	}

    public void OnRestore()
    {
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
        // The state stays Firing, so heat builds again from 0 while the trigger remains down.
        machineGunWeapon.Heat = 0.0f;
		EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));

		float weaponReloadBar = machineGunWeapon.Heat / 100.0f;
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, weaponReloadBar));
        GoogleAnalytics.SendEvent("Weapon",  "Buy Cooldown", "Machine Gun", 1L); 
    }

    public void OnBlock()
    {
        EventDispatcher.Instance.Dispatch("weaponStope", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
        EventDispatcher.Instance.Dispatch("targetStop", null);
        IWeaponState blockedState = _weapon.GetState((int)MachineGunStateType.Blocked);
        (blockedState as MachineGunBlockedState).ReturnState = _weapon.GetState((int)MachineGunStateType.Cooling);  // return to Cooling after unblock

        _weapon.SetCurrentState(blockedState); 
    }

    public void OnUnBlock()
    {
    }
}
