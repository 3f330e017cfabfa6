/*
 * Builds and applies the rewards for a win streak. WinStreakAwards.Init chooses awards from the
 * streak length. Apply runs each award, then saves the player database object once. The Add
 * methods change one stored value on that object. Currency, experience and energy awards call back
 * into their owning WinStreakAwards, while the power-up award goes to the network player. Init
 * appends without clearing, so a second call keeps the earlier awards.
 */
using UnityEngine;
using PlayerIOClient;
using System.Collections.Generic;
using System;

/// <summary>
/// Each award reports its type, applies itself, and exposes a value for display.
/// </summary>
public interface WinStreakAward
{
    WinStreakAwardType GetType();

    void Apply();

    int GetValue();
}

public class WinStreakAwards
{
    public bool Inited = false;

    private DatabaseObject _playerObject;
    private List<WinStreakAward> _earnedAwards = new List<WinStreakAward>();

    public void Init(int winstreak, int baseSoftCurrencyAward, int baseExperienceAward, DatabaseObject playerObject = null)
    {
        _playerObject = playerObject;

        // From two wins on, soft currency and experience each get a bonus of 10% per win beyond
        // the first. A streak of 4 gives 0.1 × 3 = 0.3, that is 30% of the base award.
        if (winstreak > 1)
        {
            _earnedAwards.Add(new SoftCurrencyMultiplyWinStreakAward(this, 0.1f * (winstreak - 1), baseSoftCurrencyAward));
            _earnedAwards.Add(new ExperienceMultiplyWinStreakAward(this, 0.1f * (winstreak - 1), baseExperienceAward));
        }

        // Every fifth win (5, 10, 15...) adds one random power-up. The dictionary keys are copied
        // to a list so that the random index can select one.
        if (winstreak > 0 && winstreak % 5 == 0)
        {
            var powerUps = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContexts();
            var powerUpsCount = powerUps.Count;
            var awardPowerupIndex = UnityEngine.Random.Range(0, powerUps.Keys.Count);
            var keys = new List<string>();
            foreach (var key in powerUps.Keys)
            {
                keys.Add(key);
            }
            
            _earnedAwards.Add(new PowerUpAward(keys[awardPowerupIndex]));
        }

        // Every tenth win also adds 3 hard currency. A streak of 10 therefore earns both
        // multipliers, a power-up and the hard currency.
        if (winstreak > 0 && winstreak % 10 == 0)
        {
            GoogleAnalytics.IncMetric(6, "3");
            _earnedAwards.Add(new HardCurrencyWinStreakAward(this, 3));
        }

        Inited = true;
    }

    public void Apply()
    {
        foreach (var streakAward in _earnedAwards)
        {
            streakAward.Apply();
        }

        // The Add methods only call Set, and this single Save writes their changes. Without a
        // player object, nothing is saved.
        if (_playerObject != null)
        {
            _playerObject.Save();
        }
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<WinStreakAward> GetAwards()
    {
        return _earnedAwards;
    }

    /// <summary>
    /// Each Add method does nothing without a player object. Otherwise it reads the current value
    /// with a default (Energy 10, SoftCurrency 0, XP 0, HardCurrency 50) and writes back the sum.
    /// </summary>
    public void AddEnergy(int count)
    {
        if (_playerObject == null)
        {
            return;
        }

        var energy = _playerObject.GetInt("Energy", 10);

        energy += count;

        _playerObject.Set("Energy", energy);
    }

    public void AddSoftCurrency(int count)
    {
        if (_playerObject == null)
        {
            return;
        }

        var softCurrency = _playerObject.GetInt("SoftCurrency", 0);

        softCurrency += count;

        _playerObject.Set("SoftCurrency", softCurrency);
    }

    public void AddExperience(int count)
    {
        if (_playerObject == null)
        {
            return;
        }

        var xp = _playerObject.GetUInt("XP", 0);

        // XP is stored as a uint, so count is cast before it is added.
        xp += (uint)count;

        _playerObject.Set("XP", xp);
    }

    public void AddHardCurrency(int count)
    {
        if (_playerObject == null)
        {
            return;
        }

        var hardCurrency = _playerObject.GetInt("HardCurrency", 50);

        hardCurrency += count;

        _playerObject.Set("HardCurrency", hardCurrency);
    }
}

public class PowerUpAward : WinStreakAward
{
    private string _powerupId;
    private int _count;

    public PowerUpAward(string powerupId, int count = 1)
    {
        _powerupId = powerupId;
        _count = count;
    }

    /// <summary>
    /// Explicit interface implementation, so GetType on a PowerUpAward reference is still
    /// object.GetType. The other awards declare it publicly and hide object.GetType.
    /// </summary>
    WinStreakAwardType WinStreakAward.GetType()
    {
        return WinStreakAwardType.PowerUp;
    }

    public void Apply()
    {
        // Applied through the network player rather than the WinStreakAwards Add methods.
        PlayerIONetwork.Instance.Player.AddPowerUpsCount(_powerupId);
    }


    public int GetValue()
    {
        return _count;
    }

    public string GetId()
    {
        return _powerupId;
    }
}

public class EnergyWinStreakAward : WinStreakAward
{
    private int _energy;
    private WinStreakAwards _award;

    public EnergyWinStreakAward(WinStreakAwards award, int energy)
    {
        _award = award;
        _energy = energy;
    }

    public WinStreakAwardType GetType()
    {
        return WinStreakAwardType.Energy;
    }

    public void Apply()
    {
        _award.AddEnergy(_energy);
    }


    public int GetValue()
    {
        return _energy;
    }
}

public class SoftCurrencyMultiplyWinStreakAward : WinStreakAward
{
    private float _percent;
    private int _baseSoftCurrencyAward;
    private WinStreakAwards _award;

    public SoftCurrencyMultiplyWinStreakAward(WinStreakAwards award, float percent, int baseSoftCurrencyAward)
    {
        _award = award;
        _percent = percent;
        _baseSoftCurrencyAward = baseSoftCurrencyAward;
    }

    public WinStreakAwardType GetType()
    {
        return WinStreakAwardType.SoftCurrencyMultiplier;
    }

    public void Apply()
    {
        // The bonus is base × percent, rounded half away from zero: a base of 40 at 0.2 gives 8.
        // The amount is also dispatched for the end-of-battle popup.
        var award = (int)Math.Round(_baseSoftCurrencyAward * _percent, MidpointRounding.AwayFromZero);
        _award.AddSoftCurrency(award);

        EventDispatcher.Instance.Dispatch("endPopupSoftCurrencyAdd", new EndPopupValueChangeEventArgs(award));
    }


    public int GetValue()
    {
        // Reports the bonus as a whole percentage: 0.3 becomes 30.
        return (int)Math.Round(_percent * 100, MidpointRounding.AwayFromZero);
    }
}

public class HardCurrencyWinStreakAward : WinStreakAward
{
    private int _hardCurrency;
    private WinStreakAwards _award;

    public HardCurrencyWinStreakAward(WinStreakAwards award, int hardCurrency)
    {
        _award = award;
        _hardCurrency = hardCurrency;
    }

    public WinStreakAwardType GetType()
    {
        return WinStreakAwardType.HardCurrency;
    }

    public void Apply()
    {
        _award.AddHardCurrency(_hardCurrency);
    }


    public int GetValue()
    {
        return _hardCurrency;
    }
}


public class ExperienceMultiplyWinStreakAward : WinStreakAward
{
    private float _percent;
    private int _baseExperienceAward;
    private WinStreakAwards _award;

    public ExperienceMultiplyWinStreakAward(WinStreakAwards award, float percent, int baseExperienceAward)
    {
        _award = award;
        _percent = percent;
        _baseExperienceAward = baseExperienceAward;
    }

    public WinStreakAwardType GetType()
    {
        return WinStreakAwardType.ExpMultiplier;
    }

    public void Apply()
    {
        // Same rounding as the soft currency bonus, but credited as experience and announced for
        // the popup.
        var award = (int)Math.Round(_baseExperienceAward * _percent, MidpointRounding.AwayFromZero);
        _award.AddExperience(award);

        EventDispatcher.Instance.Dispatch("endPopupExperienceAdd", new EndPopupValueChangeEventArgs(award));
    }


    public int GetValue()
    {
        return (int)Math.Round(_percent * 100, MidpointRounding.AwayFromZero);
    }
}
