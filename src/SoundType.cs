/// <summary>
/// Weapon sounds, sent as ints in SoundEventArgs.
/// </summary>
public enum SoundType
{
    PlayerMachineGunShoot,
    EnemyMachineGunShoot,
    BlockedWeaponPress,
    WeaponReady,
    RocketHit,
    RocketLaunch,
    DosishedPuPu
}
