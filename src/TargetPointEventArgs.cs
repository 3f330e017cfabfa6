/*
 * Target point of a shot with its owner ID and weapon slot, so CannonWeapon listeners can match
 * the weapon that fired.
 */
using System;
using UnityEngine;

public class TargetPointEventArgs : EventArgs
{
    public Vector3 TargetPoint;
    public string OwnerId;
    public int WeaponSlot;

    public TargetPointEventArgs(Vector3 targetPoint, string ownerId, int weaponSlot)
    {
        TargetPoint = targetPoint;
        OwnerId = ownerId;
        WeaponSlot = weaponSlot;
    }
}
