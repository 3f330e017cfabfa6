/*
 * Hit report with target id, weapon slot and type, and damage; IsDirectDamage starts as true.
 */
using System;

public class EnemyHittedEventArgs : EventArgs
{
	public string TargerId;

	public int WeaponSlot;

	public WeaponType WeaponType;

	public bool IsDirectDamage = true;

	public float Damage { get; set; }
}
