/*
 * Base state machine for the weapons. It keeps states in a dictionary under integer keys plus one
 * current state, and forwards Update and each input call to whichever state is current. States
 * move the machine by calling SetCurrentState themselves, so a subclass must set a current state
 * before the first forwarded call.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameWeapon
{
    private IWeaponState _currentState;
    private Dictionary<int, IWeaponState> _states = new Dictionary<int, IWeaponState>();

	protected GameWeapon()
	{
	}

    public int Slot { get; set; }

    public BattlePlayer Owner { get; set; }

    public virtual WeaponType WeaponType { get; set; }

    public void Update()
    {
        GetCurrenState().Update();
    }

    public void OnPress()
    {
        GetCurrenState().OnPress();
    }

    public void OnRelease()
    {
		GetCurrenState().OnRelease();
    }

    public void OnRestore()
    {
		GetCurrenState().OnRestore();
    }
    
    public void OnBlock()
    {
        GetCurrenState().OnBlock();
    }
    
    public void OnUnBlock()
    {
        GetCurrenState().OnUnBlock();
    }

    public IWeaponState GetCurrenState()
    {
        return _currentState;
    }

    public void SetCurrentState(IWeaponState state)
    {
        _currentState = state;
    }

    public IWeaponState GetState(int key)
    {
        // Throws KeyNotFoundException for a key that was never added.
        return _states[key];
    }

    public void AddState(int key, IWeaponState state)
    {
        _states.Add(key, state);
    }

    public virtual void Stop()
    {
    }
}
