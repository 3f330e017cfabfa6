/// <summary>
/// A battle power-up: used by the local player, or played back when the enemy used it.
/// </summary>
public interface IPowerUp
{
    void OnPlayerExecutes(PowerUpExecutor executor);

    void OnEnemyExecutes();
}
