/*
 * Projectile hit payload with the raycast hit and the projectile that caused it.
 */
using System;
using UnityEngine;

public class ProjectileHitEventArgs : EventArgs
{
	public RaycastHit RaycastHit;

	public Projectile Projectile;
}
