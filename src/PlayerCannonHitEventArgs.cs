/*
 * Cannon shot payload with the ray hit, the firing weapon and a raycast flag.
 */
using System;
using UnityEngine;

public class PlayerCannonHitEventArgs : EventArgs
{
	public bool IsNeedRaycast;

	public RaycastHit Raycast;

	public CannonGameWeapon Weapon;
}
