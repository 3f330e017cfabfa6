/// <summary>
/// When the enemy uses it, raises "repaireEffect", which PowerUpEffect turns into a repair effect
/// on the enemy robot, and requests the repair sound. When the player uses it, runs the base
/// behaviour and then requests the same sound.
/// </summary>
public class RepairPowerUp : BasePowerUp
{
    public RepairPowerUp(PowerUpContext context) : base(context) { }

    public override void OnEnemyExecutes()
    {
        EventDispatcher.Instance.Dispatch("repaireEffect", null);
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundEventTypes.RepairRobot));
    }

    public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
    {
        base.OnPlayerExecutes(powerUpExecutor);
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundEventTypes.RepairRobot));
    }
}
