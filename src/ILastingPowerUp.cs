/// <summary>
/// A power-up with a timed effect; PowerUpExecutor ticks it until End turns true.
/// </summary>
public interface ILastingPowerUp
{
    bool End { get; }

    void Update();
}
