/// <summary>
/// Power-up sounds, as ints for SoundEventArgs. The values match the ints the power-ups send
/// directly: 0 air strike, 1 artillery strike, 2 blind, 6 sabotage, 8 orbital strike.
/// </summary>
public static class SoundEventTypes
{
    public const int AirstrikeEffectSecond = 0;
    public const int ArtilleryStrike = 1;
    public const int BlindPlayer = 2;
    public const int RepairRobot = 3;
    public const int SystemShieldingEquip = 4;
    public const int LockWeapon = 5;
    public const int SabotageEquipment = 6;
    public const int OrbitalSatelliteSignal = 8;
}
