/*
 * Refills the cannon once its magazine is empty. Update adds frame time to _timer and reports it
 * to the reloading bar. Once _timer reaches TimeToReload, it sets Magazine to MagazineCapacity,
 * dispatches battleLockDownLoopOff, hides the restore button and returns to idle, or into a zoom
 * if the press is still held. OnRestore finishes the reload at once, and OnBlock restarts it from
 * zero.
 */
using UnityEngine;

public class CannonReloadingState : IWeaponState
{
    public static readonly float TimeToReload = GameEconomics.Instance.Cannon.TTR;

    private GameWeapon _weapon;
    private float _timer;
    private bool _isPressed;

    public CannonReloadingState(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void Update()
    {
        _timer += Time.deltaTime;
        float status = _timer / TimeToReload;

        // The bar event carries elapsed seconds, not a fraction; with TimeToReload 3, after 1.5
        // seconds it receives 1.5.
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, _timer));

        if (_timer < TimeToReload)
        {
            return;
        }

        EventDispatcher.Instance.Dispatch("reloadingBarChangedCannon", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, CannonGameWeapon.MagazineCapacity));

        CannonGameWeapon weaponContext = _weapon as CannonGameWeapon;
        weaponContext.Magazine = CannonGameWeapon.MagazineCapacity;

        EventDispatcher.Instance.Dispatch("battleLockDownLoopOff", new BattleLockDownEventArgs(_weapon.Slot));
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(8, null));
		EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));

        if (_isPressed)
        {
            _weapon.GetState(0).OnPress();
        }
        else
        {
            _weapon.SetCurrentState(_weapon.GetState(0));
        }

        EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 0));

        _timer = 0;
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
        CannonGameWeapon weaponContext = _weapon as CannonGameWeapon;

    

        // Setting _timer to TimeToReload makes the Update call below complete the reload in this
        // same call, since adding deltaTime keeps it at or above the limit.
        _timer = TimeToReload;
        Update();

		GoogleAnalytics.SendEvent("Weapon", "Buy Cooldown", "Canon", 1);
    }


    public void OnBlock()
    {
        _timer = 0;
        _isPressed = false;

        var newState = _weapon.GetState(4);
        (newState as CannonBlockedState).ReturnState = this;
        _weapon.SetCurrentState(newState);
    }

    public void OnUnBlock()
    { 
        
    }
}
