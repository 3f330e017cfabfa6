/*
 * Launcher ready state whose OnPress is where a rocket is fired; Arming and Reloading call it
 * directly so they can fire without first making Idle current.
 */
using UnityEngine;

public class RocketLauncherIdleState : IWeaponState
{
    private GameWeapon _weapon;
	
	public RocketLauncherIdleState(GameWeapon weapon)
	{
		_weapon = weapon;
	}

	public void Update()
	{
        //Do nothing
	}

    public void OnPress()
    {
		EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
		EventDispatcher.Instance.Dispatch("targetMax", null);
				
		RocketLauncherGameWeapon rocketLauncher = _weapon as RocketLauncherGameWeapon;
        // With capacity 4, the fourth press leaves 0 and goes to Reloading, so Idle is never left
        // current with an empty magazine.
        rocketLauncher.Magazine --;
		EventDispatcher.Instance.Dispatch("reloadingBarChangedRocketLauncher", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, (float)rocketLauncher.Magazine));
		
        if (rocketLauncher.Magazine > 0)
		{
			EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 2));
			_weapon.SetCurrentState(_weapon.GetState((int)RocketLauncherStateType.Arming));			
		}
		else
		{
			EventDispatcher.Instance.Dispatch("showRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));
			EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 3));
			_weapon.SetCurrentState(_weapon.GetState((int)RocketLauncherStateType.Reloading));
            // Reloading's Update takes over from the next frame and refills after TimeToReload.
            EventDispatcher.Instance.Dispatch( "battleLockDownLoopOn", new BattleLockDownEventArgs(_weapon.Slot) );
		}
		
    }
	
	public void OnRelease()
	{
    }
	
	public void OnRestore()
    {
    }

    public void OnBlock()
    {
        IWeaponState blockedState = _weapon.GetState((int)RocketLauncherStateType.Blocked);
        (blockedState as RocketLauncherBlockedState).ReturnState = this;
        
        _weapon.SetCurrentState(blockedState);
    }

    public void OnUnBlock()
    {
    }
}
