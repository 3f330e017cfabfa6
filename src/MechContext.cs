/*
 * Holds one mech's loadout: a body, its weapon list, the chosen left and right weapons, a mech
 * upgrade, six weapon-upgrade slots and a skin. Armor and per-side damage are derived from these.
 * Both constructors go through Init, which resets the upgrades and picks the body's first skin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class for getting info from xml about Mechs
/// </summary>
public class MechContext : ItemContext
{
    private BodyContext       _body;
    private List<WeaponContext>      _weapons = new List<WeaponContext>();
    private uint              _upgradeLevel;
    private int               _leftWeaponIndex;
    private int               _rightWeaponIndex;
    private List<uint> _weaponUpgrades = new List<uint>();
    
    /// <summary>
    /// Shares the source's body and weapon list and copies its name, skin, upgrade and weapon
    /// indexes; weapon upgrades are not copied and start as six zeros.
    /// </summary>
    public MechContext(MechContext context)
    {
        Init(context.Body, context.Weapons);

        Name = context.Name;
        SkinId = context.SkinId;

        UpgradeLevel = context.UpgradeLevel;
        LeftWeaponIndex = context.LeftWeaponIndex;
        RightWeaponIndex = context.RightWeaponIndex;
    }

    public MechContext(BodyContext body, List<WeaponContext> weapons)
    {
        Init(body, weapons);
    }

    private void Init(BodyContext body, List<WeaponContext> weapons)
    {
        _body = body;
        _weapons = weapons;
        _upgradeLevel = 0;

        // Six slots, two per weapon index: slot 2i serves the left side and slot 2i + 1 the right
        // side.
        for (int i = 0; i < 6; i++)
        {
            _weaponUpgrades.Add(0);
        }

        SkinId = string.Empty;
        if( _body.Skins.Count > 0 )
        {
            SkinId = _body.Skins[0].Id;
        }
    }

    public BodyContext Body
    {
        get { return _body; }
    }

    public List<WeaponContext> Weapons
    {
        get { return _weapons; }
    }
   
    public uint UpgradeLevel
    {
        get { return _upgradeLevel; }
        set { _upgradeLevel = value; }
    }

    public int LeftWeaponIndex
    {
        get { return _leftWeaponIndex; }
        set { _leftWeaponIndex = value; }
    }

    public int RightWeaponIndex
    {
        get { return _rightWeaponIndex; }
        set { _rightWeaponIndex = value; }
    }

    public List<uint> WeaponUpgrades
    {
        get { return _weaponUpgrades; }
        set { _weaponUpgrades = value; }
    }

    public string SkinId
    {
        get;
        set;
    }

    public int GetArmor()
    {
        // Armor uses the mech upgrade plus the body gear level; upgrade 2 on gear 5 gives
        // ArmorPoints(7) = 1000 + 350 + 49 = 1399.
        return GameEconomics.Instance.ArmorPoints((int)(UpgradeLevel + _body.GearLevel));
    }

    // returns the left weapon damage
    public float GetLeftWeaponDamage()
    {
        // The damage level is the weapon's gear level plus its left-side slot at LeftWeaponIndex *
        // 2.
        return _weapons[LeftWeaponIndex].GetDamage((int)(_weapons[LeftWeaponIndex].GearLevel + _weaponUpgrades[LeftWeaponIndex * 2]));
    }

    // returns the right weapon damage
    public float GetRightWeaponDamage()
    {
        return _weapons[RightWeaponIndex].GetDamage((int)(_weapons[RightWeaponIndex].GearLevel + _weaponUpgrades[RightWeaponIndex * 2 + 1]));
    }
	
}
