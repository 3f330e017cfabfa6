/*
 * Names a weapon slot and, through ToEnemy, whether the enemy's weapon or the player's weapon is
 * hit, which is how OnLockWeapon reads it.
 */
using System;

public class WeaponSlotEventArgs : EventArgs
{
    public WeaponSlot WeaponSlot;
    public bool ToEnemy;

    public WeaponSlotEventArgs(WeaponSlot weaponSlot, bool toEnemy)
    {
        this.WeaponSlot = weaponSlot;
        ToEnemy = toEnemy;
    }
}
