/*
 * Rocket launcher model. It registers four states, starts in Idle with a full magazine, and holds
 * the Magazine count that Idle decrements per shot and Reloading refills. States reach that count
 * by casting their GameWeapon.
 */
using UnityEngine;

public class RocketLauncherGameWeapon : GameWeapon
{
    /// <summary>
    /// Static readonly, so the economics value is read once before the type is first used; every
    /// later refill uses that snapshot.
    /// </summary>
    public static readonly uint MagazineCapacity  = (uint)GameEconomics.Instance.RocketLauncher.MC;

    private WeaponContext _rocketLauncherWeaponItem;

	public RocketLauncherGameWeapon(WeaponContext weaponItem)
	{
		_rocketLauncherWeaponItem = weaponItem;

        AddState((int)RocketLauncherStateType.Idle, new RocketLauncherIdleState(this));
        AddState((int)RocketLauncherStateType.Arming, new RocketLauncherArmingState(this));
        AddState((int)RocketLauncherStateType.Reloading, new RocketLauncherReloadingState(this));
        AddState((int)RocketLauncherStateType.Blocked, new RocketLauncherBlockedState(this));

        SetCurrentState(GetState((int)RocketLauncherStateType.Idle));
        Magazine = MagazineCapacity;
    }

	public uint Magazine { get; set; }

	public override WeaponType WeaponType
    {
        get { return WeaponType.RocketLauncher; }
    }

    public WeaponContext GetContext()
    {
        return _rocketLauncherWeaponItem;
    }
	
	/// <summary>
	/// Forces Idle, keeping a part-used magazine; an empty one is refilled, as Idle fires only with
	/// a round left.
	/// </summary>
	public override void Stop()
	{
		if (Magazine == 0)
			Magazine = MagazineCapacity;
		SetCurrentState(GetState((int)RocketLauncherStateType.Idle));		
	}
}
