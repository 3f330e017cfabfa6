/// <summary>
/// Rocket launcher states, cast to int as GameWeapon state keys.
/// </summary>
public enum RocketLauncherStateType
{
    Idle,
    Arming,
    Reloading,
    Blocked
}
