/*
 * Keeps per-battle counters of shots, hits, damage and power-ups, filled by dispatcher events and
 * by OnShoot and OnHit calls. On endGame it merges the counters into the player's stored
 * PlayerStatistics object and updates win and loss totals and streaks. It also checks
 * achievements, mirrors streak and battle counts into PlayerPrefs, saves, and dispatches
 * statisticsLoaded. Separately it sends per-weapon accuracy and battle time to analytics. Start
 * must run before endGame, since it captures the AchievementManager that the merge uses.
 */
using UnityEngine;
using System;

/// <summary>
/// Calculate statistics when game ends
/// </summary>
public class StatisticsBattle : MonoBehaviour
{

    #region System variables

    /// <summary>
    /// How many times player clicked shoot.         
    /// </summary>
    public uint Shoots;

    /// <summary>
    /// Hit count.
    /// </summary>
    public uint Hits;

    /// <summary>
    /// Total damage
    /// </summary>
    public float Damage;

    /// <summary>
    /// Damage from machine gun
    /// </summary>
    public float DamageByMachineGun;

    /// <summary>
    /// Damage from cannons
    /// </summary>
    public float DamageByCannons;

    /// <summary>
    /// Damage from rockets
    /// </summary>
    public float DamageByRockets;

    /// <summary>
    /// Damage from laser
    /// </summary>
    public float DamageByLasers;

    /// <summary>
    /// Damage from plasma gun
    /// </summary>
    public float DamageByPlasmaGun;

    /// <summary>
    /// How many machine gun clicks player made
    /// </summary>
    public uint MachineGunShoots;

    /// <summary>
    /// Machine gun hit count
    /// </summary>
    public uint MachineGunHits;

    /// <summary>
    /// Cannon shoots count
    /// </summary>
    public uint CannonsShoots;

    /// <summary>
    /// Cannon hit count
    /// </summary>
    public uint CannonsHits;

    /// <summary>
    /// RocketLauncher shoots count 
    /// </summary>
    public uint RocketsShoots;

    /// <summary>
    /// Rocket hit count
    /// </summary>
    public uint RocketsHits;

    /// <summary>
    /// How many scoundrels power ups player taken
    /// </summary>
    public uint PowerUpScoundrel;

    /// <summary>
    /// How many full equip power ups player taken
    /// </summary>
    public uint PowerUpFullyEquiped;

    #endregion

    #region Achievement Managers

    /// <summary>
    /// Named like its type; the Check calls in AddNewStatisticsToDb go through this field, which
    /// stays null until Start.
    /// </summary>
    private AchievementManager AchievementManager;

    #endregion


    // Use this for initialization
    private void Start()
    {
        AchievementManager = AchievementManager.Instance;
        AddEventHandlers();
    }
    /// <summary>
    /// Event names must match the dispatchers' spellings exactly, such as machineGunShott and
    /// fullyEauipedPowerUp. Each pair here must reappear in RemoveEventHandlers, or OnDestroy
    /// leaves a handler on the shared dispatcher.
    /// </summary>
    void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("endGame", OnEndGame);
        EventDispatcher.Instance.AddEventHandler("projectileHit", OnProjectileHit);
        // playerCannonHit comes from CannonZoomingState on each raycast hit; it is counted without
        // checking owner or slot.
        EventDispatcher.Instance.AddEventHandler("playerCannonHit", OnCannonHit);
        EventDispatcher.Instance.AddEventHandler("playerRocketsHit", OnRocketHit);
        EventDispatcher.Instance.AddEventHandler("machineGunShott", OnMachineGunShoot);
        // cannonShoot comes from CannonWeapon.StopShooting.
        EventDispatcher.Instance.AddEventHandler("cannonShoot", OnCannonShoot);
        EventDispatcher.Instance.AddEventHandler("rocketLauncherShoot", OnRocketShoot);
        EventDispatcher.Instance.AddEventHandler("scoundrelPowerUp", OnScoundrelPowerUp);
        EventDispatcher.Instance.AddEventHandler("fullyEauipedPowerUp", OnFullyEquipedPowerUp);
    }
    void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("endGame", OnEndGame);
        EventDispatcher.Instance.RemoveEventHandler("projectileHit", OnProjectileHit);
        EventDispatcher.Instance.RemoveEventHandler("playerCannonHit", OnCannonHit);
        EventDispatcher.Instance.RemoveEventHandler("playerRocketsHit", OnRocketHit);
        EventDispatcher.Instance.RemoveEventHandler("machineGunShott", OnMachineGunShoot);
        EventDispatcher.Instance.RemoveEventHandler("cannonShoot", OnCannonShoot);
        EventDispatcher.Instance.RemoveEventHandler("rocketLauncherShoot", OnRocketShoot);
        EventDispatcher.Instance.RemoveEventHandler("scoundrelPowerUp", OnScoundrelPowerUp);
        EventDispatcher.Instance.RemoveEventHandler("fullyEauipedPowerUp", OnFullyEquipedPowerUp);
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    void OnEndGame(EventArgs obj)
    {

        var endGameEventArgs = obj as EndGameEventArgs;

        bool isWin = endGameEventArgs.IsWin;
        // The database merge runs inside the callback passed to LoadOrCreate; the analytics below
        // use only the in-memory counters.
        AddNewStatisticsToDb(isWin);

        // Analytics           

        var player = PlayerIONetwork.Instance.Player;
        // One dictionary serves every analytics event: Accuracy is overwritten per weapon, and the
        // dictionary is cleared before Battle Time so that event carries nothing else.
        var param = new System.Collections.Generic.Dictionary<string, string>();

        var context = player.CurrentMechContext;
        // Analytics cover only the weapon types mounted in the current mech's left and right
        // slots.
        var l = (WeaponType)context.Weapons[context.LeftWeaponIndex].Type;
        var r = (WeaponType)context.Weapons[context.RightWeaponIndex].Type;

        if (l == WeaponType.MachineGun || r == WeaponType.MachineGun)
        {
            // Accuracy is hits over shots, or 0 with no shots; 3 hits from 12 shots give 0.25,
            // sent to Google Analytics as 25, and the cast truncates, so 1 of 3 gives 33.
            var acc = MachineGunShoots > 0 ? (float)MachineGunHits / MachineGunShoots : 0f;
            param["Accuracy"] = acc.ToString();
            FlurryAndroid.logEvent("MachineGun", param);

            GoogleAnalytics.SendEvent("Weapon", "Accuracy", "Machine Gun", (long)(acc * 100f));
        }

        if (l == WeaponType.Cannon || r == WeaponType.Cannon)
        {
            var acc = CannonsShoots > 0 ? (float)CannonsHits / CannonsShoots : 0f;
            param["Accuracy"] = acc.ToString();
            FlurryAndroid.logEvent("Cannon", param);

            GoogleAnalytics.SendEvent("Weapon", "Accuracy", "Cannon", (long)(acc * 100f));
        }

        if (l == WeaponType.RocketLauncher || r == WeaponType.RocketLauncher)
        {
            var acc = RocketsShoots > 0 ? (float)RocketsHits / RocketsShoots : 0f;
            param["Accuracy"] = acc.ToString();
            FlurryAndroid.logEvent("Rockets", param);

            GoogleAnalytics.SendEvent("Weapon", "Accuracy", "Rocket Launcher", (long)(acc * 100f));
        }

        // Battle time is reported only for wins.
        if (isWin)
        {
            param.Clear();
            // Sent as total seconds, so a battle of 2 minutes 5 seconds sends 125.
            param["Battle Time"] = endGameEventArgs.BattleTime.TotalSeconds.ToString();
            FlurryAndroid.logEvent("Battle End", param);
        }
        // !Analytics
    }

    public void AddNewStatisticsToDb(bool win)
    {
        // Loads the player's record keyed by the connect user ID, creating it when absent; every
        // missing field reads as 0.
        PlayerIONetwork.Instance.Client.BigDB.LoadOrCreate("PlayerStatistics", PlayerIONetwork.Instance.Client.ConnectUserId, delegate(PlayerIOClient.DatabaseObject stats)
        {
            // Each stored total grows by this battle's counter; stored Shoots 120 plus 15 this
            // battle saves 135.
            var dbShoots = stats.GetUInt("Shoots", 0);
            stats.Set("Shoots", Shoots + dbShoots);

            var dbHits = stats.GetUInt("Hits", 0);
            stats.Set("Hits", Hits + dbHits);

            var dbDamage = stats.GetFloat("Damage", 0);
            stats.Set("Damage", Damage + dbDamage);

            var dbDamageByMachingGun = stats.GetFloat("DamageByMachineGun", 0);
            stats.Set("DamageByMachineGun", DamageByMachineGun + dbDamageByMachingGun);

            var dbDamageByCannons = stats.GetFloat("DamageByCannons", 0);
            stats.Set("DamageByCannons", DamageByCannons + dbDamageByCannons);

            var dbDamageByRockets = stats.GetFloat("DamageByRockets", 0);
            stats.Set("DamageByRockets", DamageByRockets + dbDamageByRockets);

            var dbDamageByLasers = stats.GetFloat("DamageByLasers", 0);
            stats.Set("DamageByLasers", DamageByLasers + dbDamageByLasers);

            var dbDamageByPlasmaGun = stats.GetFloat("DamageByPlasmaGun", 0);
            stats.Set("DamageByPlasmaGun", DamageByPlasmaGun + dbDamageByPlasmaGun);

            var dbMachineGunShoots = stats.GetUInt("MachineGunShoots", 0);
            stats.Set("MachineGunShoots", MachineGunShoots + dbMachineGunShoots);

            var dbMachingGunHits = stats.GetUInt("MachineGunHits", 0);
            stats.Set("MachineGunHits", MachineGunHits + dbMachingGunHits);

            var dbCannonsShoots = stats.GetUInt("CannonsShoots", 0);
            stats.Set("CannonsShoots", CannonsShoots + dbCannonsShoots);

            var dbCannonsHits = stats.GetUInt("CannonsHits", 0);
            stats.Set("CannonsHits", CannonsHits + dbCannonsHits);

            var dbRocketsShoots = stats.GetUInt("RocketsShoots", 0);
            stats.Set("RocketsShoots", RocketsShoots + dbRocketsShoots);

            var dbRocketsHits = stats.GetUInt("RocketsHits", 0);
            stats.Set("RocketsHits", RocketsHits + dbRocketsHits);

            // The else if tests the opposite of win, so exactly one of the two branches runs.
            if (win)
            {
                AddBattleAchievement(BattleAchievement.Victory);

                stats.Set("LoseStreak", 0u);

                // Increment Wins and perform achievement processing
                uint wins = stats.GetUInt("Wins", 0);
                ++wins;
                stats.Set("Wins", wins);
                // Each achievement check gets the new total and a callback that passes results to
                // ProcessAchievement.
                AchievementManager.CheckWinCountAchievement(wins, achievement => { this.ProcessAchievement(achievement); }, null);

                //Increment WinStreak
                uint winStreak = stats.GetUInt("WinStreak", 0);
                ++winStreak;
                stats.Set("WinStreak", winStreak);

                // A win sets LoseStreak to 0 in both the record and PlayerPrefs, and a loss writes
                // the new streak to both, so the two match after each merge.
                PlayerPrefs.SetInt("LoseStreak", 0);


                // Reaper is awarded when the streak reaches exactly 5, not on later wins of the
                // same streak.
                if (winStreak == 5)
                {
                    AddBattleAchievement(BattleAchievement.Reaper);
                }
                AchievementManager.CheckWinStreakAchievement(winStreak, achievement => { this.ProcessAchievement(achievement); }, null);

                // A win counts toward a single weapon only when that weapon type alone landed
                // hits; with hits from two types, or from none, no per-weapon win is added.
                // MachineGunHits 10 with no rocket or cannon hits adds one MachineGunWins.
                if (MachineGunHits != 0 && RocketsHits == 0 && CannonsHits == 0)
                {
                    //Increment MachineGunWins
                    uint machineGunWins = stats.GetUInt("MachineGunWins", 0);
                    ++machineGunWins;
                    stats.Set("MachineGunWins", machineGunWins);
                    AchievementManager.CheckWinMachineGunAchievement(machineGunWins, achievement => { this.ProcessAchievement(achievement); }, null);

                }
                else if (RocketsHits != 0 && MachineGunHits == 0 && CannonsHits == 0)
                {
                    //Increment RocketLauncherWins
                    uint rocketLauncherWins = stats.GetUInt("RocketLauncherWins", 0);
                    ++rocketLauncherWins;
                    stats.Set("RocketLauncherWins", rocketLauncherWins);
                    AchievementManager.CheckWinRocketAchievement(rocketLauncherWins, achievement => { this.ProcessAchievement(achievement); }, null);
                }
                else if (CannonsHits != 0 && RocketsHits == 0 && MachineGunHits == 0)
                {
                    //Increment CannonWins
                    uint cannonWins = stats.GetUInt("CannonWins", 0);
                    ++cannonWins;
                    stats.Set("CannonWins", cannonWins);
                    AchievementManager.CheckWinCannonAchievement(cannonWins, achievement => { this.ProcessAchievement(achievement); }, null);
                }

                // !Perfomance achievement processing
            }
            else if (!win)
            {
                AddBattleAchievement(BattleAchievement.Defeat);

                // WinStreak is read before it is reset, so the LoseStreak analytics event marks a
                // loss that ends a streak of 2 or more wins.
                var winStreak = stats.GetUInt("WinStreak", 0);
                if (winStreak >= 2)
                {
                    GoogleAnalytics.SendEvent("LoseStreak", "LoseStreak", string.Empty, 0);
                }

                stats.Set("WinStreak", 0u);

                //Increment LoseCount
                var loseCount = stats.GetUInt("LoseCount", 0);
                // LoseCount and LoseStreak increment the same way as Wins and WinStreak.
                ++loseCount;
                stats.Set("LoseCount", loseCount);
                AchievementManager.CheckLoseCountAchievement(loseCount, achievement => { this.ProcessAchievement(achievement); }, null);

                //Increment LoseStreak
                var loseStreak = stats.GetUInt("LoseStreak", 0);
                ++loseStreak;
                stats.Set("LoseStreak", loseStreak);

                PlayerPrefs.SetInt("LoseStreak", (int)loseStreak);

                AchievementManager.CheckLoseStreakAchievement(loseStreak, achievement => { this.ProcessAchievement(achievement); }, null);

                // LoseStreak5 is awarded only on the loss that brings the streak to exactly 5.
                if (loseStreak == 5)
                {
                    AddBattleAchievement(BattleAchievement.LoseStreak5);
                }
                // !Achievement
            }

            // These single-weapon checks run for wins and losses alike, unlike the win counters
            // above.
            if (MachineGunHits != 0 && RocketsHits == 0 && CannonsHits == 0)
            {
                Debug.Log("only machinegun");
                AddBattleAchievement(BattleAchievement.Mincer);
            }
            if (RocketsHits != 0 && MachineGunHits == 0 && CannonsHits == 0)
            {
                Debug.Log("only rockets");
                AddBattleAchievement(BattleAchievement.Rocketer);
            }
            if (CannonsHits != 0 && RocketsHits == 0 && MachineGunHits == 0)
            {
                Debug.Log("only cannons");
                AddBattleAchievement(BattleAchievement.HammerFist);
            }

            // Power-up achievements need only one pickup of that kind during the battle.
            if (PowerUpScoundrel > 0)
            {
                AddBattleAchievement(BattleAchievement.Scoundrel);
            }
            if (PowerUpFullyEquiped > 0)
            {
                AddBattleAchievement(BattleAchievement.FullyEquipped);
            }

            // Wins and LoseCount are read back from stats after this battle's increment; 4 wins
            // and 3 losses store 7.
            var battles = stats.GetUInt("Wins", 0) + (uint)stats.GetUInt("LoseCount", 0);
            PlayerPrefs.SetInt("BattlesAfterTutorial", (int)battles);

            // Save reports its outcome through OnSuccessSaving or OnErrorSaving; statisticsLoaded
            // hands the same updated object to listeners.
            stats.Save(OnSuccessSaving, OnErrorSaving);
            Debug.Log("statistics saved");
            EventDispatcher.Instance.Dispatch("statisticsLoaded", new StatisticsLoadedEventArgs(stats));
        });
    }
    /// <summary>
    /// showing success message when trying to save statistics to db
    /// </summary>
    public void OnSuccessSaving()
    {
        Debug.Log("Saving statistics successful");
    }

    /// <summary>
    /// showing error message when saving statistics
    /// </summary>
    /// <param name="error"></param>
    public void OnErrorSaving(PlayerIOClient.PlayerIOError error)
    {
        Debug.LogError("Error saving Statistics: " + error.Message);
    }

    /// <summary>
    /// plus one to shot statistics      
    /// </summary>
    /// <param name="weaponType"></param>
    public void OnShoot(WeaponType weaponType)
    {

        // Every call counts toward Shoots; only machine gun, rocket launcher and cannon have their
        // own counters, and other types fall through the switch.
        Shoots++;
        switch (weaponType)
        {
            case WeaponType.MachineGun:
                MachineGunShoots++;
                break;

            case WeaponType.RocketLauncher:
                RocketsShoots++;
                break;
            case WeaponType.Cannon:
                CannonsShoots++;
                break;

        }

    }

    /// <summary>
    /// update hit statistics
    /// </summary>
    /// <param name="weaponType"></param>
    /// <param name="damage"></param>
    public void OnHit(WeaponType weaponType, float damage)
    {

        // Total Hits and Damage grow for every type, per-weapon fields only for the three listed,
        // so DamageByLasers and DamageByPlasmaGun are not filled here. A cannon hit for 40 adds 1
        // to Hits and CannonsHits and 40 to Damage and DamageByCannons.
        Hits++;
        //every hit increased damage
        Damage += damage;
        switch (weaponType)
        {
            case WeaponType.MachineGun:
                MachineGunHits++;
                DamageByMachineGun += damage;
                break;

            case WeaponType.RocketLauncher:
                RocketsHits++;
                DamageByRockets += damage;
                break;
            case WeaponType.Cannon:
                CannonsHits++;
                DamageByCannons += damage;
                break;
        }


    }

    public void ProcessAchievement(Achievement achievement)
    {
        // Receives achievements from the AchievementManager checks and only logs them.
        Debug.Log("Achievement: " + achievement);
    }

    public void AddBattleAchievement(BattleAchievement battleAchievement)
    {
        // Battle achievements are only logged here.
        Debug.Log("battle Achievement earned: " + battleAchievement);
    }


    /// <summary>
    /// plus one as long as projectile hit
    /// </summary>
    /// <param name="ars"></param>
    public void OnProjectileHit(EventArgs ars)
    {
        // projectileHit counts as a machine gun hit; this and the event handlers below bump only
        // per-weapon counters, leaving Shoots, Hits and Damage to OnShoot and OnHit.
        MachineGunHits++;
    }

    /// <summary>
    /// plus one to cannon hit when cannon hit
    /// </summary>
    /// <param name="args"></param>
    public void OnCannonHit(EventArgs args)
    {
        CannonsHits++;
    }

    /// <summary>
    /// plus one to rocket hit when rocket hit
    /// </summary>
    /// <param name="args"></param>
    public void OnRocketHit(EventArgs args)
    {
        RocketsHits++;
    }

    /// <summary>
    /// plus one to machine gun shoot when player shoot
    /// </summary>
    /// <param name="ars"></param>
    public void OnMachineGunShoot(EventArgs ars)
    {
        MachineGunShoots++;
    }

    /// <summary>
    /// plus one to cannon shoot when player shoot
    /// </summary>
    /// <param name="args"></param>
    public void OnCannonShoot(EventArgs args)
    {
        CannonsShoots++;
    }

    /// <summary>
    /// plus one to rocket shoot when player shoot
    /// </summary>
    /// <param name="args"></param>
    public void OnRocketShoot(EventArgs args)
    {
        RocketsShoots++;
    }

    /// <summary>
    /// plus one when player take scoundrel power up
    /// </summary>
    /// <param name="args"></param>
    private void OnScoundrelPowerUp(EventArgs args)
    {
        // For achievements only whether this count is above zero matters.
        PowerUpScoundrel++;
    }
    /// <summary>
    /// plus one when player take fully equip power up
    /// </summary>
    /// <param name="args"></param>
    private void OnFullyEquipedPowerUp(EventArgs args)
    {
        PowerUpFullyEquiped++;
    }

}
