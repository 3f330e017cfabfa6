/*
 * Keeps one shared manager that loads the user's record of earned achievements and the rule behind
 * each entry, and grants new achievements against stored rules. LoadAchievements reads the user's
 * row in "Achievements". OnAchievementsLoad sets a pending counter to that row's property count
 * and requests each key from "AchievementRules". Every rule load or failure decrements the
 * counter, and its setter raises FullyLoaded at zero. The Check wrappers turn a count into a
 * string for CheckAchievement, which finds a matching rule and passes it to CheckIfExists to mark
 * it earned in the user's row. Results arrive only through the database callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PlayerIOClient;
using UnityEngine;

public class AchievementManager {
    /// <summary>
    /// Created lazily by Instance. The protected constructor keeps classes outside this one and its
    /// subclasses from making their own instances.
    /// </summary>
    private static AchievementManager _instance;

    /// <summary>
    /// Number of rule loads still outstanding. It is changed only through
    /// NumberOfAchievementDescToLoad, so reaching zero raises FullyLoaded.
    /// </summary>
    private int _numberOfAchievementDescToLoad;
    public event Action FullyLoaded;

    public List<Achievement> Achievements = new List<Achievement>();

    public static AchievementManager Instance {
        get { return _instance ?? (_instance = new AchievementManager()); }
    }

    public bool IsFullyLoaded {
        get; private set;
    }

    protected AchievementManager() {
    }

    /// <summary>
    /// Public, so callers can mark loading as done directly. IsFullyLoaded is set before the event
    /// is raised, so handlers already see it as true.
    /// </summary>
    public void InvokeFullyLoaded() {
        IsFullyLoaded = true;
        if (FullyLoaded != null) {
            FullyLoaded();
        }
    }

    #region Achievement loading

    /// <summary>
    /// A failed rule load still counts as finished, so one missing rule does not keep FullyLoaded
    /// from firing.
    /// </summary>
    private void OnAchievementDescriptionError(PlayerIOError value) {
        Debug.Log("Error on loading achievement descripion: " + value);
        NumberOfAchievementDescToLoad--;
    }

    private void OnAchievementDescriptionLoad(DatabaseObject dbObject) {
        if (dbObject != null) {
            // IDs already in the list are skipped, so loading again adds no duplicates. Existing
            // entries are not refreshed from the new data.
            Achievement achiev = Achievements.Find(x => x.ID == dbObject.Key);
            if (achiev == null) {
                // Missing fields get defaults: Name falls back to the record key and Value to
                // "100".
                achiev = new Achievement {
                    ID = dbObject.Key,
                    Description = dbObject.GetString("description", "No name"),
                    Type = dbObject.GetString("type", "NoType"),
                    Name = dbObject.GetString("message", dbObject.Key),
                    Value = dbObject.GetString("value", "100")
                };
                Achievements.Add(achiev);
            }
        }
        // Decrements for a null result too, so every request started in OnAchievementsLoad is
        // counted off.
        NumberOfAchievementDescToLoad--;
    }

    private int NumberOfAchievementDescToLoad {
        get {
            return _numberOfAchievementDescToLoad;
        }
        // Any assignment that lands on zero raises FullyLoaded, including the first assignment
        // when the user's record has no properties. Example: three keys set the counter to 3, and
        // the third completed load or error brings it to 0 and fires the event.
        set {
            _numberOfAchievementDescToLoad = value;
            if (_numberOfAchievementDescToLoad == 0) {
                InvokeFullyLoaded();
            }
        }
    }

    public void OnAchievementError(PlayerIOError error) {
        Debug.Log("Error on loading achievements: " + error);
    }

    /// <summary>
    /// With no user record the method returns before touching the counter, so FullyLoaded is not
    /// raised and IsFullyLoaded stays false.
    /// </summary>
    public void OnAchievementsLoad(DatabaseObject dbObject) {
        if (dbObject == null) {
            Debug.Log("No achievements yet");
            return;
        }

        // Set before the loop, so decrements from finished requests count down from the full
        // total.
        NumberOfAchievementDescToLoad = dbObject.Properties.Count;
        foreach (string key in dbObject.Properties) {
            PlayerIONetwork.Instance.Client.BigDB.Load("AchievementRules", key,
                OnAchievementDescriptionLoad, OnAchievementDescriptionError);
        }
    }

    #endregion

    /// <summary>
    /// Looks up a rule whose "type" index matches type and value, then records it as earned. On
    /// success, callback receives the new achievement, or null if the user already had it. When no
    /// rule matches, neither callback is called.
    /// </summary>
    public void CheckAchievement(string type, string value, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        PlayerIONetwork.Instance.Client.BigDB.LoadSingle("AchievementRules", "type", new object[] {type, value}, delegate (DatabaseObject obj) {
            if (obj == null) {
                Debug.Log("no achievement");
                return;
            }
            // Type and Value come from the arguments rather than from the record, and no "value"
            // default is applied here.
            var achievement = new Achievement {
                Type = type,
                Value = value,
                Name = obj.GetString("message", "achivement without message O_O"),
                Description = obj.GetString("description", "no description"),
                ID = obj.Key
            };
            CheckIfExists(achievement, callback, errorCallback);
        }, delegate(PlayerIOError error) {
            Debug.Log("check achievement error: " + error);
            if (errorCallback != null) {
                errorCallback(error);
            }
        });

    }

    /// <summary>
    /// Clears IsFullyLoaded first so listeners can tell a reload is in progress. The user's record
    /// is keyed by ConnectUserId.
    /// </summary>
    public void LoadAchievements() {
        IsFullyLoaded = false;
        PlayerIONetwork.Instance.Client.BigDB.Load("Achievements", PlayerIONetwork.Instance.Client.ConnectUserId, OnAchievementsLoad, OnAchievementError);
    }

    /// <summary>
    /// Creates the user's record if it is absent. An ID already set to true yields callback(null).
    /// Otherwise the ID is set to true and saved, and callback receives the achievement at once
    /// without waiting for the save to finish.
    /// </summary>
    static void CheckIfExists(Achievement achievement, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        PlayerIONetwork.Instance.Client.BigDB.LoadOrCreate("Achievements", PlayerIONetwork.Instance.Client.ConnectUserId, delegate (DatabaseObject dbObject) {
            if (dbObject.Contains(achievement.ID) && dbObject.GetBool(achievement.ID)) {
                callback(null);
                Debug.Log("player already have this achievement");
            } else {
                Debug.Log("achievement found");
                dbObject.Set(achievement.ID, true);
                dbObject.Save(delegate {
                    Debug.Log("achievement added to db");
                });
                callback(achievement);
            }
        }, delegate (PlayerIOError error) {
            if (errorCallback != null) {
                errorCallback(error);
            }
        });
    }

    #region CheckAchievements

    /// <summary>
    /// Each wrapper below formats its count with the invariant culture, so the query value, for
    /// example 12 to "12", does not depend on the device locale.
    /// </summary>
    public void CheckWinCountAchievement(uint winCount, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinCount", winCount.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckLoseCountAchievement(uint loseCount, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("LoseCount", loseCount.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinStreakAchievement(uint winStreak, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinStreak", winStreak.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckLoseStreakAchievement(uint loseStreak, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("LoseStreak", loseStreak.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinLightAchievement(uint winLight, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinLight", winLight.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinMediumAchievement(uint winMedium, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinMedium", winMedium.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinHeavyAchievement(uint winHeavy, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinHeavy", winHeavy.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinMachineGunAchievement(uint winMachineGun, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinMachineGun", winMachineGun.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinRocketAchievement(uint winRocket, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinRocket", winRocket.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinCannonAchievement(uint winCannon, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinCannon", winCannon.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    public void CheckWinEnergyAchievement(uint winEnergy, Action<Achievement> callback, Action<PlayerIOError> errorCallback = null) {
        CheckAchievement("WinEnergy", winEnergy.ToString(CultureInfo.InvariantCulture), callback, errorCallback);
    }

    #endregion
}
