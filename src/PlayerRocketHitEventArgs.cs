/*
 * Projectile-hit event data extended with an IsNearDamage flag.
 */
using UnityEngine;

public class PlayerRocketHitEventArgs : ProjectileHitEventArgs
{
    public bool IsNearDamage;

	public PlayerRocketHitEventArgs() : base()
	{
	}
}
