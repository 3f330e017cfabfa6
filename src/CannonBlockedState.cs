/*
 * Holds the cannon while blocked: frames, releases, restores and repeated blocks do nothing, and a
 * press only plays its sound. OnUnBlock switches to ReturnState, which the blocking state sets
 * before entering.
 */
using UnityEngine;

public class CannonBlockedState : IWeaponState
{
    public IWeaponState ReturnState;

    private GameWeapon _weapon;

    public CannonBlockedState(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void Update()
    {
      
    }

    public void OnPress()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(5, null));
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
        _weapon.SetCurrentState(ReturnState);
    }
}
