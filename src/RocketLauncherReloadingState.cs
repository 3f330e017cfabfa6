/*
 * Launcher reload after the magazine empties. Update adds up seconds, and at TimeToReload (5 s) it
 * refills the magazine, ends the lockdown loop, plays the ready sound and hides the restore
 * button. It then fires at once through Idle's OnPress if the trigger is held, or returns to Idle.
 * A bought restore jumps the timer to the end; blocking restarts the reload from zero.
 */
using UnityEngine;

public class RocketLauncherReloadingState : IWeaponState
{
    public const float TimeToReload = 5.0f;
	private GameWeapon _weapon;
	private float _timer;
    private bool _isPressed = true;
	
	public RocketLauncherReloadingState(GameWeapon weapon)
	{
		_weapon = weapon;		
	}

	public void Update()
	{
        _timer += Time.deltaTime;
        // The bar value is elapsed seconds, from 0 to about 5, not a fraction. It is sent before
        // the check, so the last frame reports just over 5.
        EventDispatcher.Instance.Dispatch( "reloadingBarChanged", 
                                           new ReloadingBarChangedEventArgs( (WeaponSlot)_weapon.Slot, _timer ) );
		
		if ( _timer < TimeToReload )
        {
            return;
        }

        EventDispatcher.Instance.Dispatch( "reloadingBarChangedRocketLauncher", 
                                           new ReloadingBarChangedEventArgs( (WeaponSlot)_weapon.Slot, 
                                                                             (float)RocketLauncherGameWeapon.MagazineCapacity) );

        RocketLauncherGameWeapon rocketLauncher = _weapon as RocketLauncherGameWeapon;
        rocketLauncher.Magazine  = RocketLauncherGameWeapon.MagazineCapacity;
        EventDispatcher.Instance.Dispatch( "battleLockDownLoopOff", new BattleLockDownEventArgs(_weapon.Slot) );
        EventDispatcher.Instance.Dispatch( "playSound", new SoundEventArgs((int)SoundType.WeaponReady, null) );
		EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));

		if (_isPressed)
		{
			// Idle's OnPress takes one rocket from the refilled magazine and sets the next state,
			// so holding the trigger through a reload fires as soon as the reload ends.
			_weapon.GetState((int)RocketLauncherStateType.Idle).OnPress();
		}
		
		else
		{
        	_weapon.SetCurrentState(_weapon.GetState((int)RocketLauncherStateType.Idle));
			EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
		}
		
        _timer = 0.0f;
        _isPressed = true;
    }

    public void OnPress()
    {
        _isPressed = true;
        // inform singleton to play sound
        EventDispatcher.Instance.Dispatch("playSound",
            new SoundEventArgs((int)SoundType.BlockedWeaponPress, null)); 
    }
	
	public void OnRelease()
	{
		_isPressed = false;
	}

    public void OnRestore()
    {
        _timer = TimeToReload;
        // Update adds this frame's delta to 5 s, so the threshold is met and the reload completes
        // within this call.
        Update();
        GoogleAnalytics.SendEvent("Weapon",  "Buy Cooldown", "Rocket Launcher", 1L); 
    }

    public void OnBlock()
    {
        EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
        _timer = 0.0f;
        _isPressed = false;
        
        IWeaponState blockedState = _weapon.GetState((int)RocketLauncherStateType.Blocked);
        (blockedState as RocketLauncherBlockedState).ReturnState = this;
        
        _weapon.SetCurrentState(blockedState); 
    }

    public void OnUnBlock()
    {
    }
}
