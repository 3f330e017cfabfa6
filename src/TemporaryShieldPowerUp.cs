/// <summary>
/// When the player uses it, runs the base behaviour and then plays the shield sound.
/// </summary>
internal class TemporaryShieldPowerUp : BasePowerUp
{
    public TemporaryShieldPowerUp(PowerUpContext context) : base(context)
    { }

    /// <summary>
    /// An enemy activation does nothing in this class.
    /// </summary>
    public override void OnEnemyExecutes()
    {
    }

    public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
    {
        base.OnPlayerExecutes(powerUpExecutor);
        PlayShieldSound();
    }

    private void PlayShieldSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundEventTypes.SystemShieldingEquip));
    }
}
