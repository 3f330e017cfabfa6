/*
 * Answers unlock questions for the store. Two lookups test whether a mech name, or a
 * mech-weapon-index key, is in the player's UnlockedItems. Three price lookups read fixed tables:
 * the upgrade costs are lists indexed by level minus one and filled on first use, and the robot
 * unlock costs are per-corporation dictionaries keyed by unlock level. Each price lookup returns 0
 * for a level beyond its table, and the unlock lookup also returns 0 for an unmatched corporation.
 */
using System.Collections.Generic;
using System;

public class UnlockedItem
{
    /// <summary>
    /// Starts empty from the static constructor and is filled with 30 entries, one per level from
    /// 1, on the first call to GetRobotUpgradeUnlockedCost.
    /// </summary>
    private static List<int> _robotUpgradeUnlockedCost;

    private static List<int> _weaponUpgradeUnlockedCost;

    /// <summary>
    /// Unlock price by unlock level for Cult mechs. Like the Legion and Technocrat tables, it only
    /// has keys 6, 11, 16, 21 and 26, and every other level costs 0 through GetRobotUnlocked.
    /// </summary>
    private static Dictionary<int, int> _cultUnlockedCost = new Dictionary<int, int>()
    {
        {6, 20},
        {11, 210},
        {16, 330},
        {21, 540},
        {26, 1000}
    };

    private static Dictionary<int, int> _legionUnlockedCost = new Dictionary<int, int>()
    {
        {6, 15},
        {11, 40},
        {16, 50},
        {21, 60},
        {26, 70}
    };

    private static Dictionary<int, int> _technocratUnlockedCost = new Dictionary<int, int>()
    {
        {6, 20},
        {11, 70},
        {16, 110},
        {21, 160},
        {26, 250}
    };

    /// <summary>
    /// Both lists start empty, and the getters treat Count == 0 as the signal to fill them.
    /// </summary>
    static UnlockedItem()
    {
        _robotUpgradeUnlockedCost = new List<int>();
        _weaponUpgradeUnlockedCost = new List<int>();
    }

    /// <summary>
    /// True when the mech's Name is in UnlockedItems. The store's unlock confirmation adds that
    /// name and its Buy removes it.
    /// </summary>
    public static bool OnUnlockedBuy(MechContext mech)
    {
        List<string> list = PlayerIONetwork.Instance.Player.UnlockedItems;
        foreach (var value in list)
        {
            if (value == mech.Name)
            {
                return true;
            }
        }
        return false;
    }

    public static bool OnUnlockedWeaponBuy(MechContext mech, WeaponContext weapon, int index)
    {
        // The key is the mech name, a dash, the weapon name, a dash and the index, so index 2 ends
        // the key with "-2".
        var name = mech.Name + "-" + weapon.Name + "-" + index;
        List<string> list = PlayerIONetwork.Instance.Player.UnlockedItems;
        foreach (var value in list)
        {
            if (value == name)
            {
                return true;
            }
        }
        return false;
    }

    public static int GetRobotUpgradeUnlockedCost(int level)
    {
        // Filled on the first call. Level 1 maps to index 0, so level 1 costs 1 and level 30 costs
        // 20.
        if (_robotUpgradeUnlockedCost.Count == 0)
        {
            _robotUpgradeUnlockedCost.Add(1);
            _robotUpgradeUnlockedCost.Add(2);
            _robotUpgradeUnlockedCost.Add(3);
            _robotUpgradeUnlockedCost.Add(4);
            _robotUpgradeUnlockedCost.Add(5);
            _robotUpgradeUnlockedCost.Add(4);
            _robotUpgradeUnlockedCost.Add(6);
            _robotUpgradeUnlockedCost.Add(8);
            _robotUpgradeUnlockedCost.Add(10);
            _robotUpgradeUnlockedCost.Add(12);
            _robotUpgradeUnlockedCost.Add(6);
            _robotUpgradeUnlockedCost.Add(8);
            _robotUpgradeUnlockedCost.Add(10);
            _robotUpgradeUnlockedCost.Add(12);
            _robotUpgradeUnlockedCost.Add(14);
            _robotUpgradeUnlockedCost.Add(8);
            _robotUpgradeUnlockedCost.Add(10);
            _robotUpgradeUnlockedCost.Add(12);
            _robotUpgradeUnlockedCost.Add(14);
            _robotUpgradeUnlockedCost.Add(16);
            _robotUpgradeUnlockedCost.Add(10);
            _robotUpgradeUnlockedCost.Add(12);
            _robotUpgradeUnlockedCost.Add(14);
            _robotUpgradeUnlockedCost.Add(16);
            _robotUpgradeUnlockedCost.Add(18);
            _robotUpgradeUnlockedCost.Add(12);
            _robotUpgradeUnlockedCost.Add(14);
            _robotUpgradeUnlockedCost.Add(16);
            _robotUpgradeUnlockedCost.Add(18);
            _robotUpgradeUnlockedCost.Add(20);
        }
        // Levels above 30 return 0. The level must be at least 1, because level 0 would give index
        // -1.
        if (level - 1 >= _robotUpgradeUnlockedCost.Count)
        {
            return 0;
        }

        return _robotUpgradeUnlockedCost[level - 1];
    }

    public static int GetWeaponUpgradeUnlockedCost(int level)
    {
        // Filled on the first call with the same indexing, so level 1 costs 1 and level 30 costs
        // 10.
        if (_weaponUpgradeUnlockedCost.Count == 0)
        {
            _weaponUpgradeUnlockedCost.Add(1);
            _weaponUpgradeUnlockedCost.Add(2);
            _weaponUpgradeUnlockedCost.Add(3);
            _weaponUpgradeUnlockedCost.Add(4);
            _weaponUpgradeUnlockedCost.Add(5);
            _weaponUpgradeUnlockedCost.Add(2);
            _weaponUpgradeUnlockedCost.Add(3);
            _weaponUpgradeUnlockedCost.Add(4);
            _weaponUpgradeUnlockedCost.Add(5);
            _weaponUpgradeUnlockedCost.Add(6);
            _weaponUpgradeUnlockedCost.Add(3);
            _weaponUpgradeUnlockedCost.Add(4);
            _weaponUpgradeUnlockedCost.Add(5);
            _weaponUpgradeUnlockedCost.Add(6);
            _weaponUpgradeUnlockedCost.Add(7);
            _weaponUpgradeUnlockedCost.Add(4);
            _weaponUpgradeUnlockedCost.Add(5);
            _weaponUpgradeUnlockedCost.Add(6);
            _weaponUpgradeUnlockedCost.Add(7);
            _weaponUpgradeUnlockedCost.Add(8);
            _weaponUpgradeUnlockedCost.Add(5);
            _weaponUpgradeUnlockedCost.Add(6);
            _weaponUpgradeUnlockedCost.Add(7);
            _weaponUpgradeUnlockedCost.Add(8);
            _weaponUpgradeUnlockedCost.Add(9);
            _weaponUpgradeUnlockedCost.Add(6);
            _weaponUpgradeUnlockedCost.Add(7);
            _weaponUpgradeUnlockedCost.Add(8);
            _weaponUpgradeUnlockedCost.Add(9);
            _weaponUpgradeUnlockedCost.Add(10);
        }
        if (level - 1 >= _weaponUpgradeUnlockedCost.Count)
        {
            return 0;
        }

        return _weaponUpgradeUnlockedCost[level - 1];
    }

    /// <summary>
    /// Each corporation is checked against its own table. Legion at level 11 returns 40, Technocrat
    /// at level 11 returns 70, and any corporation at level 12 returns 0.
    /// </summary>
    public static int GetRobotUnlocked(int level, string corporation)
    {
        if (corporation == MechCorporation.Cult && _cultUnlockedCost.ContainsKey(level))
        {
            return _cultUnlockedCost[level];
        }

        if (corporation == MechCorporation.Legion && _legionUnlockedCost.ContainsKey(level))
        {
            return _legionUnlockedCost[level];
        }

        if (corporation == MechCorporation.Technocrat && _technocratUnlockedCost.ContainsKey(level))
        {
            return _technocratUnlockedCost[level];
        }

        return 0;
    }
}
