/*
 * Times the pause between cannon shots. Update counts _timer down from TimeToShoot. When it runs
 * out, control goes back to the idle state, or straight into a new zoom through idle's OnPress if
 * a press was not released. The timer and press flag are reset both on expiry and on block.
 */
using UnityEngine;

public class CannonArmingState : IWeaponState
{

    public static readonly float TimeToShoot = GameEconomics.Instance.Cannon.TTS;
    private GameWeapon _weapon;
    private bool _isPressed;

    private float _timer = TimeToShoot;

    public CannonArmingState(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void Update()
    {
        // Counts down by frame time; with TimeToShoot 2 at 60 frames per second, arming lasts
        // about 120 frames.
        _timer -= Time.deltaTime;
        if (_timer > 0)
        {
            return;
        }

        if (_isPressed)
        {
            _weapon.GetState(0).OnPress();
        }
        else
        {
            _weapon.SetCurrentState(_weapon.GetState(0));
        }

        EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));

        _timer = TimeToShoot;
        _isPressed = false;
    }

    public void OnPress()
    {
        _isPressed = true;
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(5, null));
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

        // Blocking returns to this state afterwards, and the timer reset below means the full
        // TimeToShoot must pass again.
        var blockedState = _weapon.GetState(4);
        (blockedState as CannonBlockedState).ReturnState = this;
        _weapon.SetCurrentState(blockedState);

        _timer = TimeToShoot;
        _isPressed = false;
    }

    public void OnUnBlock()
    {
    }
}
