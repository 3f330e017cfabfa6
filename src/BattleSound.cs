/// <summary>
/// Battle impact and launch sounds, sent as ints in SoundEventArgs.
/// </summary>
public enum BattleSound
{
    MachineGunImpact1,
    MachineGunImpact2,
    MachineGunImpact3,
    MachineGunImpact4,
    MachineGunImpact5,
    RocketImpact,
    CannonImpact,
    RocketLaunch
}
