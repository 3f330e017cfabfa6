/*
 * Machine-gun resting state. A press starts Firing and announces the shot, and a block parks the
 * gun in Blocked with Idle as its return target; other input is ignored.
 */
using UnityEngine;

public class MachineGunIdleState : IWeaponState
{
    private GameWeapon _weapon;
	
	public MachineGunIdleState(GameWeapon weapon)
	{
		_weapon = weapon;		
	}

	public void Update()
	{
        //Do nothing
	}

    public void OnPress()
    {
		// Switched before dispatching, so Firing handles the next Update and the following input.
		_weapon.SetCurrentState(_weapon.GetState((int)MachineGunStateType.Firing));
		EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));
		EventDispatcher.Instance.Dispatch("targetBegin", null);

    }
	
	public void OnRelease()
	{
	}

    public void OnRestore()
    {
    }

    /// <summary>
    /// ReturnState is set to this state, so unblocking comes back to Idle.
    /// </summary>
    public void OnBlock()
    {
        IWeaponState blockedState = _weapon.GetState((int)MachineGunStateType.Blocked);
        (blockedState as MachineGunBlockedState).ReturnState = this;
        _weapon.SetCurrentState(blockedState);  
    }

    public void OnUnBlock()
    {
    }
}
