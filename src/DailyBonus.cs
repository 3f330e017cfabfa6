/*
 * Runs the daily login reward cycle against the player's PlayerIO database object. Check compares
 * today's UTC date with the stored visit date. A gap of one day advances a streak counter that
 * runs from 1 to 7 and wraps after 7. A longer gap resets it to 0, and a same-day visit changes
 * nothing. Each streak day's rewards are pre-rolled into "day1".."day7" arrays by
 * GenerateRewardsForSevenDays from the fixed table built in the constructor, using random picks
 * from the lazily loaded Contexts; SC amounts are filled in only when their day is reached.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using PlayerIOClient;
using System.Linq;
using UnityEngine;

public class DailyBonus
{
    public const string DailyRewardsKey = "dailyRewards";
    public const string DaysInRow = "daysInRow";
    public const string VisitDate = "visitDate";

    /// <summary>
    /// Fixed reward table keyed by streak day 1 to 7; each entry gives the type, the step and how
    /// many copies to generate for that day.
    /// </summary>
    private Dictionary<int, List<DailyReward>> _bonuses = new Dictionary<int, List<DailyReward>>();
    private Dictionary<string, PowerUpContext> _contexts;

    private float FPtoCurrency = 0.05f;
    int b1 = 1000;
    int b2 = 50;
    int b3 = 1;

    public DailyBonus()
    {
        // All seven days must exist, because GenerateRewardsForSevenDays indexes _bonuses[1] to
        // _bonuses[7] directly.
        _bonuses[1] = new List<DailyReward>();
        _bonuses[2] = new List<DailyReward>();
        _bonuses[3] = new List<DailyReward>();
        _bonuses[4] = new List<DailyReward>();
        _bonuses[5] = new List<DailyReward>();
        _bonuses[6] = new List<DailyReward>();
        _bonuses[7] = new List<DailyReward>();
        _bonuses[1].Add(new DailyReward(DailyRewardTypes.SC, 1, 1));
        _bonuses[2].Add(new DailyReward(DailyRewardTypes.SC, 2, 1));
        _bonuses[2].Add(new DailyReward(DailyRewardTypes.DV, 1, 1));
        _bonuses[3].Add(new DailyReward(DailyRewardTypes.HC, 1, 1));
        _bonuses[3].Add(new DailyReward(DailyRewardTypes.OF, 1, 1));
        _bonuses[3].Add(new DailyReward(DailyRewardTypes.DF, 1, 1));
        _bonuses[4].Add(new DailyReward(DailyRewardTypes.SC, 3, 1));
        _bonuses[4].Add(new DailyReward(DailyRewardTypes.DV, 1, 2));
        _bonuses[5].Add(new DailyReward(DailyRewardTypes.HC, 2, 1));
        _bonuses[5].Add(new DailyReward(DailyRewardTypes.OF, 2, 2));
        _bonuses[5].Add(new DailyReward(DailyRewardTypes.DF, 2, 2));
        _bonuses[6].Add(new DailyReward(DailyRewardTypes.SC, 4, 1));
        _bonuses[6].Add(new DailyReward(DailyRewardTypes.DV, 1, 4));
        _bonuses[7].Add(new DailyReward(DailyRewardTypes.HC, 3, 1));
        _bonuses[7].Add(new DailyReward(DailyRewardTypes.OF, 3, 1));
        _bonuses[7].Add(new DailyReward(DailyRewardTypes.DF, 3, 1));
    }

    public void Check()
    {
        SyncPlayer syncPlayer = PlayerIONetwork.Instance.Player;
        DatabaseObject databaseObject = syncPlayer.DbObject;
        if (databaseObject == null)
            return;

        DateTime currentTime = DateTime.UtcNow;
        // Drops hour, minute, second and millisecond so visits are compared by UTC calendar day
        // rather than time of day.
        currentTime = currentTime.AddMinutes(-currentTime.Minute);
        currentTime = currentTime.AddSeconds(-currentTime.Second);
        currentTime = currentTime.AddHours(-currentTime.Hour);
        currentTime = currentTime.AddMilliseconds(-currentTime.Millisecond);
        DateTime visitTime = databaseObject.GetDateTime(VisitDate, DateTime.MinValue);

        // On a first visit the date is stored, but the local visitTime stays MinValue, so the gap
        // below is far above one day and the reset branch zeroes the streak and rolls the first
        // set.
        if (visitTime == DateTime.MinValue)
        {
            databaseObject.Set(VisitDate, currentTime);
        }

        int daysInRow = databaseObject.GetInt(DaysInRow, 0);

        // A gap under one day, such as a second visit on the same date, skips everything and only
        // saves.
        TimeSpan timeDiff = currentTime - visitTime;
        if (timeDiff >= new TimeSpan(1, 0, 0, 0))
        {
            databaseObject.Set(VisitDate, currentTime);
            String rewardsKey = DailyRewardsKey;
            if (!databaseObject.Contains(rewardsKey))
            {
                GenerateRewardsForSevenDays(ref databaseObject);
            }
            DatabaseObject daysInRowDict = databaseObject.GetObject(rewardsKey);
            // If any of day1..day7 is missing, the whole set is rolled again once and the
            // container re-read before any day is used.
            for (int i = 7, j = 1; j <= i; j++)
            {
                string dayKey = "day" + j;
                if (!daysInRowDict.Contains(dayKey))
                {
                    GenerateRewardsForSevenDays(ref databaseObject);
                    daysInRowDict = databaseObject.GetObject(rewardsKey);
                    break;
                }
            }

            // Only a gap of one day, with one second of slack, continues the streak; anything
            // longer falls to the reset branch.
            if (timeDiff >= new TimeSpan(1, 0, 0, 0) && timeDiff <= new TimeSpan(1, 0, 0, 1))
            {
                daysInRow++;

                // After day 7 the streak restarts at day 1 with a freshly rolled set.
                if (daysInRow > 7)
                {
                    daysInRow = 1;
                    GenerateRewardsForSevenDays(ref databaseObject);                    
                    daysInRowDict = databaseObject.GetObject(rewardsKey);
                }
                databaseObject.Set(DaysInRow, daysInRow);
                DatabaseArray daysInRowArray = daysInRowDict.GetArray("day" + daysInRow);
                foreach (DatabaseObject reward in daysInRowArray)
                {
                    string type = reward.GetString("type", string.Empty);
                    if (type == DailyRewardTypes.SC.ToString())
                    {
                        // Rewards that got a pwid instead of a step fall back to step 1. At level
                        // 1 ScBaseReward gives 105, so a step-3 reward is worth 315, written into
                        // the stored reward and persisted by the Save below.
                        int step = reward.GetInt("step", 1);
                        int value = ScBaseReward((int)PlayerIONetwork.Instance.Player.Level) * step;
                        reward.Set("value", value);
                    }
                }

                EventDispatcher.Instance.Dispatch("dailyRewardPopupShow", new DailyRewardPopupEventArgs(Contexts));
            }
            else
            {
                // A missed day, or the first visit, resets the streak to 0 and rerolls all seven
                // days, so the next consecutive visit claims day1.
                databaseObject.Set(DaysInRow, 0);
                GenerateRewardsForSevenDays(ref databaseObject);
            }
        }
        // Runs on every call past the null check, including same-day visits with no changes.
        databaseObject.Save();
    }

    /// <summary>
    /// Loaded once from PowerUpConstructor and cached for this object's life; used for random picks
    /// and handed to the popup.
    /// </summary>
    public Dictionary<string, PowerUpContext> Contexts
    {
        get
        {
            if (_contexts == null)
            {
                PowerUpConstructor constructor = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance;
                _contexts = constructor.GetContexts();
            }
            return _contexts;
        }
    }

    /// <summary>
    /// Creates the dailyRewards object if absent and overwrites every dayN array. Each table entry
    /// filters contexts whose ModType equals the reward type name and whose CostStep equals its
    /// step, and each of its Count copies picks one at random, so copies may repeat. With no match,
    /// SC keeps only its step, HC stores its step as value too, and other types store only their
    /// type.
    /// </summary>
    private void GenerateRewardsForSevenDays(ref DatabaseObject dbObject)
    {
        string rewardsKey = DailyRewardsKey;
        if (!dbObject.Contains(rewardsKey))
        {
            dbObject.Set(rewardsKey, new DatabaseObject());
        }
        DatabaseObject rewardsDbObject = dbObject.GetObject(rewardsKey);
        int i = 7;
        Dictionary<string, PowerUpContext> contexts = Contexts;
        for (int j = 1; j <= i; j++)
        {
            string dayKey = "day" + j;
            DatabaseArray rewardsListForDay = new DatabaseArray();
            {
                foreach (DailyReward dailyReward in _bonuses[j])
                {
                    IEnumerable<KeyValuePair<string, PowerUpContext>> aviableContextsForType =
                        contexts.Where(o => o.Value.ModType.Equals(dailyReward.Type.ToString()) && o.Value.CostStep == dailyReward.Step);

                    for (int k = 0; k < dailyReward.Count; k++)
                    {
                        DatabaseObject rewardDatabaseObject = new DatabaseObject();
                        rewardDatabaseObject.Set("type", dailyReward.Type.ToString());
                        if (aviableContextsForType != null && aviableContextsForType.Count() > 0)
                        {
                            int index = UnityEngine.Random.Range(0, aviableContextsForType.Count());
                            string rewardPwID = aviableContextsForType.ElementAt(index).Value.Id;
                            rewardDatabaseObject.Set("pwid", rewardPwID);
                        }
                        else
                        {   switch (dailyReward.Type)
                        {
                            case DailyRewardTypes.SC:
                                rewardDatabaseObject.Set("step", dailyReward.Step);
                                break;
                            case DailyRewardTypes.HC:
                                rewardDatabaseObject.Set("step", dailyReward.Step);
                                rewardDatabaseObject.Set("value", dailyReward.Step);
                                break;
                        }
                        }
                        rewardsListForDay.Add(rewardDatabaseObject);
                    }
                }
            }
            rewardsDbObject.Set(dayKey, rewardsListForDay);
        }
    }

    /// <summary>
    /// Averages MaxFirePower of this level and the one below with integer division, scales by
    /// FPtoCurrency and rounds. At level 1: ArmorPoints 1051 and 1000, MaxFirePower 2209 and 2000,
    /// average 2104, and 2104 * 0.05 = 105.2 rounds to 105.
    /// </summary>
    public int ScBaseReward(int lvl)
    {
        return (int)Math.Round((((MaxFirePower(lvl) + MaxFirePower(lvl-1))/2))*FPtoCurrency);
    }
    
    private int MaxFirePower(int glvl)
    {
        return (2 * ArmorPoints(glvl) * ArmorPoints(glvl) / 1000);
    }
    private int ArmorPoints(int glvl){
        return (b1 + (b2)*(glvl) + (b3)*(glvl)*(glvl));
    }
}

/// <summary>
/// One table entry: Count copies of a Type reward, with Step matched against context CostStep and
/// used to scale SC value.
/// </summary>
public class DailyReward 
{
    public DailyRewardTypes Type;
    public int Step;
    public int Count;

    public DailyReward(DailyRewardTypes type, int step, int count)
    {
        Type = type;
        Step = step;
        Count = count;
    }
}
