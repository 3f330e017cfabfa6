/*
 * Machine gun hit payload; LocalControlBehavior reads the weapon slot through Projectile.
 */
using System;

public class PlayerMachineGunHitEventArgs : EventArgs
{
	public MachineGunWeapon Weapon;

	public Projectile Projectile;
}
