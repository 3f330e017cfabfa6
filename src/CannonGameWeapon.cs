/// <summary>
/// Model of the in-game weapon
/// </summary>
public class CannonGameWeapon : GameWeapon
{
    /// <summary>
    /// The value is read from GameEconomics once, when the type is first used. Later changes to the
    /// economics data do not reach it.
    /// </summary>
    public static readonly uint MagazineCapacity = (uint)GameEconomics.Instance.Cannon.MC;
    public uint Magazine { get; set; }

    private WeaponContext _cannonWeaponItem;

    public CannonGameWeapon(WeaponContext weaponItem) 
    {
        _cannonWeaponItem = weaponItem;
        Magazine = MagazineCapacity;
        // These indices are used throughout the state classes: 0 idle, 1 arming, 2 reloading, 3
        // zooming, 4 blocked. They must stay in step with every GetState call.
        AddState(0,new CannonIdleState(this));
        AddState(1,new CannonArmingState(this));
        AddState(2,new CannonReloadingState(this));
        AddState(3,new CannonZoomingState(this));
        AddState(4,new CannonBlockedState(this));
        SetCurrentState(GetState(0));
    }

    public override WeaponType WeaponType { get { return WeaponType.Cannon; } }

    public WeaponContext GetContext()
    {
        return _cannonWeaponItem;
    }

    public override void Stop()
    {
        // Stopping always returns to idle, whatever state the weapon is in, including blocked;
        // a zooming cannon ends its zoom first, as it does when blocked. An empty magazine is
        // refilled, as idle fires only with a shell left.
        if (Magazine == 0)
            Magazine = MagazineCapacity;
        if (GetCurrenState() == GetState(3))
            EventDispatcher.Instance.Dispatch("stopZoom", new System.EventArgs());
        SetCurrentState(GetState(0));
  
    }
}
