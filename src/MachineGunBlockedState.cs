using UnityEngine;

/// <summary>
/// Holds the weapon until unblocked, then resumes the state recorded in ReturnState.
/// </summary>
public class MachineGunBlockedState : IWeaponState
{
    public IWeaponState ReturnState;  // used to return after unblocking
    private GameWeapon _weapon;
	
	public MachineGunBlockedState(GameWeapon weapon)
	{
		_weapon = weapon;
	}

	public void Update()
	{
	}

    public void OnPress()
    {
        // inform singleton to play sound
        EventDispatcher.Instance.Dispatch("playSound",
            new SoundEventArgs((int)SoundType.BlockedWeaponPress, null)); 
    }

	public void OnRelease()
	{
	}

    public void OnRestore()
    {
    }

    public void OnBlock()
    {
    }

    /// <summary>
    /// The bar is shown empty on unblock whatever heat remains.
    /// </summary>
    public void OnUnBlock()
    {
        float weaponReloadBar = 0.0f;
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, weaponReloadBar));
        // Every state sets ReturnState when it blocks; null falls back to Idle.
        if (ReturnState == null)
        {
            ReturnState = _weapon.GetState((int)MachineGunStateType.Idle);
        }
        _weapon.SetCurrentState(ReturnState);
    }
}
