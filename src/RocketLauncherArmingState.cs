/*
 * Launcher cooldown between shots. Update counts TimeToShoot (2 s) down, then either fires the
 * next rocket by calling Idle's OnPress, which sets the following state itself, or returns to Idle
 * if the trigger was released. A press meanwhile only plays the blocked sound.
 */
using UnityEngine;

public class RocketLauncherArmingState : IWeaponState
{
    public const float TimeToShoot = 2.0f;
    private GameWeapon _weapon;
    private float _timer = TimeToShoot;
    /// <summary>
    /// True by default, so holding the trigger fires a rocket every 2 s until the magazine empties.
    /// </summary>
    private bool _isPressed = true;
    
    public RocketLauncherArmingState(GameWeapon weapon)
    {
        _weapon = weapon;       
    }

    public void Update()
    {
        _timer -= Time.deltaTime;

        if (_timer > 0.0f)
        {
            return;
        }
       
        if (_isPressed)
        {
            // switch to Idle (fire)
            _weapon.GetState((int)RocketLauncherStateType.Idle).OnPress();
        }
        else
        {
            _weapon.SetCurrentState(_weapon.GetState((int)RocketLauncherStateType.Idle));
            EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
        }
        
        _timer = TimeToShoot;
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
    }
    
    public void OnBlock()
    {
        EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));
        _timer = TimeToShoot;
        // Cleared along with the timer reset, so after unblocking the full 2 s runs and ends in
        // Idle without firing unless the trigger is pressed again.
        _isPressed = false;
        
        IWeaponState blockedState = _weapon.GetState((int)RocketLauncherStateType.Blocked);
        (blockedState as RocketLauncherBlockedState).ReturnState = this;
        
        _weapon.SetCurrentState(blockedState);
    }
    
    public void OnUnBlock()
    {
    }
}
