/*
 * Launcher blocked state. Input only plays the blocked-press sound until OnUnBlock restores the
 * state that blocked it.
 */
using UnityEngine;

public class RocketLauncherBlockedState : IWeaponState
{
    public IWeaponState ReturnState;  // used to return after unblocking
    private GameWeapon _weapon;
	
	public RocketLauncherBlockedState(GameWeapon weapon)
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

    public void OnUnBlock()
    {
        // A missing return state falls back to Idle, which is then kept in ReturnState.
        if (ReturnState == null)
	    {
		    ReturnState = _weapon.GetState((int)RocketLauncherStateType.Idle);
	    }
	
	    _weapon.SetCurrentState(ReturnState);
    }
}
