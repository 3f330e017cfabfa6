/*
 * Resting cannon state: a press starts the zoom and moves to the zooming state, and a block
 * records idle as the blocked state's ReturnState, so unblocking comes back here.
 */
using System;

public class CannonIdleState : IWeaponState
{
    private GameWeapon _weapon;

    public CannonIdleState(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void Update()
    {

    }

    public void OnPress()
    {
        EventDispatcher.Instance.Dispatch("startZoom", new EventArgs());
        _weapon.SetCurrentState(_weapon.GetState(3));
    }

    public void OnRelease()
    {
    }

    public void OnRestore()
    {
        
    }

    public void OnBlock()
    {
        var newState = _weapon.GetState(4);
        (newState as CannonBlockedState).ReturnState = this;
        _weapon.SetCurrentState(newState);
    }

    public void OnUnBlock()
    {
        
    }
}
