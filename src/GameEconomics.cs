/*
 * Holds the game's balance formulas and turns levels into armor, fire power, XP, currency, damage
 * and prices. ArmorPoints is the base of the chain. Fire power is built from armor, and level XP
 * and currency from fire power and WinsToLevelUp. Mech and weapon prices come from the level
 * currency, with Round snapping them to price steps. One instance is created lazily through
 * Instance, and its weapon classes fix the timings that DamagePerShot reads.
 */
using System;
using UnityEngine;

/// <summary>
/// This class contains all formulas and prices in game.
/// </summary>
public class GameEconomics 
{
    private static GameEconomics _instance;

    private MachineGunClass MachineGun = new MachineGunClass();
    public RocketLauncherClass RocketLauncher = new RocketLauncherClass();
    public CannonClass Cannon = new CannonClass();

    public const float FPtoXP = 0.05f;
    public const float FPtoCurrency = 0.05f;
    public const float BattleTime = 30;
    public const float A1 = 2;
    public const float A2 = 1;
    public const float A3 = 0;
    public const float A4 = 0.0001f;
    public const float A5 = 0.0001f;
    public const float B1 = 1000;
    public const float B2 = 50;
    public const float B3 = 1;
    public const float MechWeight = 4;
    public const float WeaponWeight = 3;
    public const float MechBuyWeight = 5;

    private class MachineGunClass
    {
        public int HPS;
        public int CPS;
        public int SPS;
        public int JT;

        public MachineGunClass()
        {
            HPS = 20;
            CPS = 15;
            SPS = 15;
            JT = 2;
        }
    }

    public class RocketLauncherClass
    {
        public int MC;
        public int TTS;
        public int TTR;
        public int CycleTime;

        public RocketLauncherClass()
        {
            MC = 2;
            TTS = 2;
            TTR = 6;
            CycleTime = (MC - 1) * TTS + TTR;
        }
    }

    public class CannonClass
    {
        public int MC;
        public int TTZ;
        public int TTS;
        public int TTR;
        public int CycleTime;

        public CannonClass()
        {
            MC = 5;
            TTZ = 2;
            TTS = 1;
            TTR = 5;
            CycleTime = MC * TTZ + (MC - 1) * TTS + TTR;
        }
    }

    public GameEconomics() { }

    public static GameEconomics Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameEconomics();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Snaps x to the nearest multiple of n, with halves going away from zero, then truncates to
    /// int; n must not be zero. Round(1250, 100): 12.5 becomes 13, so the result is 1300.
    /// </summary>
    public int Round(float x, float n)
    {
        return (int) (Math.Round(x / n, MidpointRounding.AwayFromZero) * n);
    }
    
    /// <summary>
    /// Computes 2 + L + 0.0001 L^3 + 0.0001 L^4, since A3 is zero; level 10 gives 2 + 10 + 0.1 + 1
    /// = 13.1.
    /// </summary>
    public float WinsToLevelUp(int level)
    {
        return (float) (A1 + A2 * level + A3 * Math.Pow(level, 2) + A4 * Math.Pow(level, 3) + A5 * Math.Pow(level, 4));
    }

    /// <summary>
    /// Computes 1000 + 50 g + g^2, truncated to int; gear 10 gives 1600.
    /// </summary>
    public int ArmorPoints(int gearLevel)
    {
        return (int)(B1 + B2 * gearLevel + B3 * Math.Pow(gearLevel, 2));
    }

    /// <summary>
    /// The armor product is formed in int before the float division by B1; with all three at gear 0
    /// this is 1000 * 2000 / 1000 = 2000.
    /// </summary>
    public float FirePower(int m, int w1, int w2)
    {
        return ArmorPoints(m) * (ArmorPoints(w1) + ArmorPoints(w2)) / B1;
    }

    public float MaxFirePower(int gearLevel)
    {
        int AP = ArmorPoints(gearLevel);
        return 2 * AP * AP / B1;
    }

    /// <summary>
    /// Wins needed, times the mean of this level's and the previous level's max fire power, times
    /// FPtoXP, then truncated and snapped to hundreds. Level 1: 3.0002 * (2209.2 + 2000) / 2 * 0.05
    /// ≈ 315.7, which becomes 300.
    /// </summary>
    public float XpToLevelUp(int level)
    {
        return Round((int)(WinsToLevelUp(level) * ((MaxFirePower(level)  + MaxFirePower(level - 1)) / 2) * FPtoXP), 100);
    }

    /// <summary>
    /// The same product as XpToLevelUp without truncation or rounding, about 315.71 at level 1; the
    /// cost methods scale this value.
    /// </summary>
    public float CurrencyEarnedOnLevel(int level)
    {
        return (WinsToLevelUp(level) * ((MaxFirePower(level) + MaxFirePower(level - 1)) / 2) * FPtoXP);
    }

    /// <summary>
    /// Spreads a target's armor at this gear level over the shots the weapon fires in BattleTime;
    /// any other weapon type gives 0.
    /// </summary>
    public float DamagePerShot(WeaponType weaponType, int gearLevel)
    {
        int WorstShotsNumber = 0;
        int healthNeeded     = 0;
        int GL    = (int) Math.Round((double)(gearLevel / 6 - 0.5), MidpointRounding.AwayFromZero);
        int HPS   = MachineGun.HPS;
        if (GL == 0)
        {
            HPS = 16;
        }

        if (weaponType == WeaponType.MachineGun)
        {
            // In effect this is AP / (SPS * BattleTime * CPS / (HPS + CPS)): 15 * 30 * 15/35 ≈
            // 192.9, so gear 0 gives about 5.19.
            return ArmorPoints(gearLevel) / (MachineGun.SPS * BattleTime * (100 / (float)HPS / (100 / (float)HPS + 100 / (float)MachineGun.CPS)));
        }
        else if (weaponType == WeaponType.RocketLauncher)
        {
            // Cycle time 8 gives 30 / 8 = 3.75, rounded to 4 cycles of 2 shots. The spare time 30
            // - 32 = -2 adds no shots, so gear 0 gives 1000 / 8 = 125; only positive leftover time
            // adds one shot plus one per TTS.
            WorstShotsNumber = (int)Math.Round(BattleTime / RocketLauncher.CycleTime, MidpointRounding.AwayFromZero) * RocketLauncher.MC;
            healthNeeded = (int)Math.Round(BattleTime - Math.Round(BattleTime / RocketLauncher.CycleTime, MidpointRounding.AwayFromZero) * RocketLauncher.CycleTime, MidpointRounding.AwayFromZero);

            if (healthNeeded > 0) {
                WorstShotsNumber = WorstShotsNumber + 1 + (int) Math.Round((double)healthNeeded / RocketLauncher.TTS, MidpointRounding.AwayFromZero);
            }

            return (float)ArmorPoints(gearLevel) / WorstShotsNumber;
        }
        else if (weaponType == WeaponType.Cannon)
        {
            // Cycle time 19: 30 / 19 ≈ 1.58 rounds to 2 cycles of 5 shots, and 30 - 38 = -8 adds
            // none, so gear 0 gives 1000 / 10 = 100.
            WorstShotsNumber = (int)Math.Round(BattleTime / Cannon.CycleTime, MidpointRounding.AwayFromZero) * Cannon.MC;
            healthNeeded = (int)Math.Round(BattleTime - Math.Round(BattleTime / Cannon.CycleTime, MidpointRounding.AwayFromZero) * Cannon.CycleTime);

            if (healthNeeded > 0) {
                WorstShotsNumber = WorstShotsNumber + 1 + (int) Math.Round((double)(healthNeeded - Cannon.TTZ) / (double)(Cannon.TTS + Cannon.TTZ), MidpointRounding.AwayFromZero);
            }

            return (float)ArmorPoints(gearLevel) / WorstShotsNumber;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Non-zero only where level - 1 is a multiple of five, such as 1, 6 or 11: the four previous
    /// levels' currency is summed, tripled and snapped to 10000. Level 6 sums levels 2 to 5 to
    /// about 3056, which triples to about 9168 and gives 10000.
    /// </summary>
    public float LevelReward(int level)
    {
        float peak = 0;

        if ((level - 1) % 5 == 0)
        {
            for (int i = level - 4; i < level; i++)
            {
                peak = peak + CurrencyEarnedOnLevel(i);
            }
        }

        return Round(peak * 3.0f, 10000);
    }

    /// <summary>
    /// Level is tier * 5 + upgrade, plus one for upgrade 0; tier 0 upgrade 0 is free. Upgrade 0
    /// adds LevelReward to a third of the level currency. Upgrade 1 takes 0.8/3 of it (0.4 on tier
    /// 0), and later upgrades take 0.4. The result is snapped to 10, 100 or 1000 by tier.
    /// MechCost(1, 0) = 10000 + 1390 / 3 ≈ 10463, so 10500.
    /// </summary>
    public int MechCost(int tier, int upgrade)
    {
        float k = 0.4f;
        float m_k = 1.0f / 3.0f;
        float peak = 0; // the value from which the calculations are made
        int level = 0;

        if (upgrade == 0)
        {
            level = tier * 5 + upgrade + 1;
        }
        else
        {
            level = tier * 5 + upgrade;
        }

        if (tier == 0 && upgrade == 0)
        {
            return 0;
        }
        else
        {
            switch (upgrade)
            {
                case 0:  peak = LevelReward(level) + (CurrencyEarnedOnLevel(level) * m_k); break;
                case 1:
                    {
                        if (tier != 0) {
                            peak = CurrencyEarnedOnLevel(level) * (0.8f * m_k);
                        }
                        else {
                            peak = CurrencyEarnedOnLevel(level) * k;
                        }
                        break;
                    }
                default: peak = CurrencyEarnedOnLevel(level) * k; break;
            }

            int round = 0;

            if (tier == 0)
            {
                round = 10;
            }

            if (tier >= 1 && tier <= 3)
            {
                round = 100;
            }

            if (tier > 3)
            {
                round = 1000;
            }
            return Round((int)peak, round);
        }
    }

    /// <summary>
    /// Uses the same level mapping and rounding steps as MechCost. Upgrade 0 is free on every tier,
    /// upgrade 1 costs 0.2 of the level currency, and later upgrades cost 0.3. WeaponCost(0, 1):
    /// 315.71 * 0.2 ≈ 63, snapped to 60.
    /// </summary>
    public int WeaponCost(int tier, int upgrade)
    {
        float k = 0.3f;
        float peak = 0; // the value from which the calculations are made
        int level = 0;

        if (upgrade == 0)
        {
            level = tier * 5 + upgrade + 1;
        }
        else
        {
            level = tier * 5 + upgrade;
        }

        if (upgrade == 0)
        {
            return 0;
        }
        else
        {
            switch (upgrade)
            {
                case 1:
                    {
                        peak = CurrencyEarnedOnLevel(level) * 0.2f;
                        break;
                    }
                default: peak = CurrencyEarnedOnLevel(level) * k; break;
            }

            int round = 0;

            if (tier == 0)
            {
                round = 10;
            }

            if (tier >= 1 && tier <= 3)
            {
                round = 100;
            }

            if (tier > 3)
            {
                round = 1000;
            }
            return Round((int)peak, round);
        }
    }
}
