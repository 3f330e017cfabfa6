/*
 * Machine-gun jam after overheating. Update counts a timer down and ignores fire until it expires.
 * It then resumes Firing if the trigger is still held or falls back to Cooling, turns the lockdown
 * loop off, resets the icon, and re-arms the timer and press flag for the next jam. A bought
 * restore ends the jam at once with zero heat.
 */
using UnityEngine;

public class MachineGunJammedState : IWeaponState
{
    public const float JamTime = 2.0f;

    private GameWeapon _weapon;
    /// <summary>
    /// Read when the state is built, so PlayerIONetwork.Instance.Player must exist by then. With
    /// boost 1.5 the jam lasts 3 s, and the boost is read again at each reset.
    /// </summary>
    private float _timer   = JamTime * PlayerIONetwork.Instance.Player.RechargeSupportBoost;
    /// <summary>
    /// Starts true because the gun jams only from Firing, which is entered by a press; OnRelease
    /// clears it.
    /// </summary>
    private bool _isPressed = true;
	
	public MachineGunJammedState(GameWeapon weapon)
	{
		_weapon = weapon;		
	}

	public void Update()
	{
        _timer -= Time.deltaTime;
		if (_timer > 0)
        {
            return;
        }
 
        if (_isPressed)
		{
			// start firing
            _weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Firing));
			EventDispatcher.Instance.Dispatch("reloadingBarChangeForeground", new BattleLockDownEventArgs(_weapon.Slot));
			EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
			EventDispatcher.Instance.Dispatch("targetBegin", null);
		}
		else
		{
 			_weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Cooling));
			EventDispatcher.Instance.Dispatch("reloadingBarChangeForeground", new BattleLockDownEventArgs(_weapon.Slot));
		}
		
        EventDispatcher.Instance.Dispatch( "battleLockDownLoopOff", new BattleLockDownEventArgs(_weapon.Slot) );
		EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
		
		_timer = JamTime * PlayerIONetwork.Instance.Player.RechargeSupportBoost;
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
        MachineGunGameWeapon machineGunWeapon = _weapon as MachineGunGameWeapon;
        machineGunWeapon.Heat = 0.0f;
		// With the timer at zero, the Update below ends the jam immediately. It enters Firing if
		// the trigger is still held, or Cooling, which goes Idle on the next frame because heat is
		// 0.
		_timer = 0.0f;
        EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));
		Update(); // fire it up!
        GoogleAnalytics.SendEvent("Weapon",  "Buy Cooldown", "Machine Gun", 1L); 
    }

    public void OnBlock()
    {
		_timer = JamTime * PlayerIONetwork.Instance.Player.RechargeSupportBoost;
        _isPressed = true;
		EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
        IWeaponState blockedState = _weapon.GetState((int)MachineGunStateType.Blocked);
        (blockedState as MachineGunBlockedState).ReturnState = this;
        _weapon.SetCurrentState(blockedState); 
		EventDispatcher.Instance.Dispatch("reloadingBarChangeForeground", new BattleLockDownEventArgs(_weapon.Slot));
    }

    public void OnUnBlock()
    {
    }
}
