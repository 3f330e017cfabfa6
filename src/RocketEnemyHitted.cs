/// <summary>
/// EnemyHittedEventArgs with an added IsNearDamage flag.
/// </summary>
public class RocketEnemyHitted : EnemyHittedEventArgs
{
	public bool IsNearDamage;
}
