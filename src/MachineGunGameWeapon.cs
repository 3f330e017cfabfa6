/// <summary>
/// Machine-gun model. The constructor registers five states under MachineGunStateType keys and
/// starts in Idle, so registration must come before the first GetState. Heat is a 0 to 100 value
/// that the Firing, Cooling and Jammed states read and write, with rates taken from the
/// WeaponContext. Stop dispatches "weaponStope" and forces Idle without touching Heat.
/// </summary>
public class MachineGunGameWeapon : GameWeapon
{
    private WeaponContext _machineGunWeaponItem;

	public MachineGunGameWeapon(WeaponContext weaponItem)
	{
		_machineGunWeaponItem = weaponItem;

        AddState((int)MachineGunStateType.Idle, new MachineGunIdleState(this));
        AddState((int)MachineGunStateType.Firing, new MachineGunFiringState(this));
        AddState((int)MachineGunStateType.Cooling, new MachineGunCoolingState(this));
        AddState((int)MachineGunStateType.Jammed, new MachineGunJammedState(this));
        AddState((int)MachineGunStateType.Blocked, new MachineGunBlockedState(this));

        SetCurrentState(GetState((int)MachineGunStateType.Idle));
    }

    public float Heat { get; set; }

    public override WeaponType WeaponType
    {
        get { return WeaponType.MachineGun; }
    }

    public WeaponContext GetContext()
    {
        return _machineGunWeaponItem;
    }

    public override void Stop()
    {
        EventDispatcher.Instance.Dispatch( "weaponStope", new WeaponShootEventArgs(Slot, Owner.PlayerID) );
        SetCurrentState(GetState((int)MachineGunStateType.Idle));
    }
}
