/// <summary>
/// Machine gun states, cast to int as GameWeapon state keys.
/// </summary>
public enum MachineGunStateType
{
    Idle,
    Firing,
    Cooling,
    Jammed,
    Blocked
}
