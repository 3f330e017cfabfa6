/*
 * Runs the victory popup. Init fills in opponent details, requests the league bounds for the
 * player's rank, and computes the win-streak awards and their icons. Update animates the
 * win-streak bar, then the rating bar up to the league fraction, and ticks reward adders that
 * raise CurrentExperienceAward and CurrentSoftCurrencyAward; these totals are copied into labels
 * every frame. Once the streak bar is full and the awards are initialized, a coroutine adds one
 * animated adder per paint, corporation or multiplier bonus at 0.8-second intervals. Adders share
 * two looping counter sounds through PlayRewardCounter and StopRewardCounter.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Network;
using Com.Dorsafen.P31;
using PlayerIOClient;
using UnityEngine;

public class WinPopup : MonoBehaviour, IEventListener
{
    public UILabel EnemyName;
    public UILabel EnemyLevel;
    public ProfileImage EnemyPhoto;

    public UISliderNG WinStreakProgressBar;

    public UILabel PreviousInARow;
    public UILabel CurrentInARow;
    public GameObject WinStreakGlow;
    public UISprite WinStreakProgressBarBackGround;

    public UISliderNG RatingProgressBar;
    public UILabel Rating;
    public UILabel LowRating;
    public UILabel HighRating;

    public UIGrid LeftIconsGrid;
    public UILabel CreditsReward;
    public UILabel ExperienceReward;

    public GameObject EnergyAwardPrefab;
    public GameObject SoftCurrencyMultiplyAwardPrefab;
    public GameObject HardCurrencyAwardPrefab;
    public GameObject ExperienceMultipyAwardPrefab;

    public GameObject PaintBonusAwardPrefab;
    public GameObject CorporationAwardPrefab;
    public GameObject PowerUpAwardPrefab;
    /// <summary>
    /// Maps each award type to a popup object that is configured and shown in place; the objects
    /// are never instantiated here.
    /// </summary>
    private Dictionary<WinStreakAwardType, GameObject> _prefabs = new Dictionary<WinStreakAwardType, GameObject>();
    private WinStreakAwards _winStreakAwards = new WinStreakAwards();
    /// <summary>
    /// Adders are only ever appended. A finished adder stays in the list and is still ticked by
    /// Update, where it returns at once.
    /// </summary>
    private List<RewardAnimatedAdder> _adders = new List<RewardAnimatedAdder>();
    /// <summary>
    /// The unmultiplied rewards from Init. Every percentage bonus is taken of these, never of the
    /// growing current totals.
    /// </summary>
    private int _baseSoftCurrencyAward;
    private int _baseExperienceAward;
    private int _rank;
    /// <summary>
    /// Target for the rating bar, in the range 0 to 1. It stays at 0 until the league lookup
    /// succeeds.
    /// </summary>
    private float _rankSliderMax;
    public float RankingProgressBarAnimationSpeed = 1f;
    public float WinStreakProgressBarAnimationSpeed = 1f;
    public bool WinStreakProgressBarAnimationEnded = false;
    public int CurrentSoftCurrencyAward = 0;
    public int CurrentExperienceAward = 0;
    public GameObject FacebookButton;
    public AudioClip RewardGlowSound;
    public AudioSource RewardCounterLoop1;
    public AudioSource RewardCounterLoop2;
    /// <summary>
    /// Busy flags for the two counter sound channels.
    /// </summary>
    private bool channel1 = false;
    private bool channel2 = false;

    private void Awake()
    {
        // The table must be filled before Init, because LoadValueWinStreak and the coroutine look
        // up every award type here.
        _prefabs[WinStreakAwardType.Energy] = EnergyAwardPrefab;
        _prefabs[WinStreakAwardType.ExpMultiplier] = ExperienceMultipyAwardPrefab;
        _prefabs[WinStreakAwardType.SoftCurrencyMultiplier] = SoftCurrencyMultiplyAwardPrefab;
        _prefabs[WinStreakAwardType.HardCurrency] = HardCurrencyAwardPrefab;
        _prefabs[WinStreakAwardType.PaintBonus] = PaintBonusAwardPrefab;
        _prefabs[WinStreakAwardType.CorporationBonus] = CorporationAwardPrefab;
        _prefabs[WinStreakAwardType.PowerUp] = PowerUpAwardPrefab;
    }

    public void Init(string enemyName, int enemyLevel, int creditsReward, int expReward, int Rank, SyncPlayer opponent)
    {
        EnemyName.text = enemyName;
        // An enemy level of 0 falls back to the local player's level.
        if (enemyLevel == 0)
        {
            enemyLevel = (int) PlayerIONetwork.Instance.Player.Level;
        }
        EnemyLevel.text = string.Format("Level {0}", enemyLevel);
        EnemyPhoto.Init(opponent.ConnectUserId);
        _rank = Rank;
        Rating.text = _rank.ToString();

        // Requests at most one Leagues entry through its Lower index, with the rank as the range
        // start. The result arrives later in OnSuccessLoadLeague.
        PlayerIONetwork.Instance.Client.BigDB.LoadRange("Leagues",
                                                        "Lower",
                                                        null,
                                                        _rank,
                                                        null,
                                                        1,
                                                        this.OnSuccessLoadLeague);

        // Base and current totals start equal; adders raise only the current ones.
        _baseSoftCurrencyAward = CurrentSoftCurrencyAward = creditsReward;
        _baseExperienceAward = CurrentExperienceAward = expReward;

        // The saved streak plus this win. The labels show the count before and after it.
        int streak = PlayerPrefs.GetInt("WinStreak", 0);
        streak++;

        PreviousInARow.text = (streak - 1).ToString();
        CurrentInARow.text = streak.ToString();

        // The awards must be initialized before LoadValueWinStreak reads them, and Apply runs only
        // after the icons are set up.
        _winStreakAwards.Init(streak, _baseSoftCurrencyAward, _baseExperienceAward, null);

        LoadValueWinStreak();

        _winStreakAwards.Apply();
        
        // Either this call or Update's call when the streak bar finishes starts the award
        // coroutine, whichever finds both conditions true first.
        CheckAnimationEndedAndStatisticsLoaded();
    
        GoogleAnalytics.SendEvent("WinStreak", "WinStreak", string.Empty, streak);
        
        // Show rate us dialog on the third win
        if (streak == 3)
        {
            PlayerIONetwork.Instance.NeedToShowRateUs = true;
        }
    }
    
    private void LoadValueWinStreak()
    {
        List<WinStreakAward> awards = _winStreakAwards.GetAwards();
        foreach (WinStreakAward award in awards)
        {
            // Each award writes its value into its icon object, and power-ups also get their id
            // string, before the icon is shown.
            _prefabs[award.GetType()].GetComponent<AwardValue>().SetValue(award.GetValue());
            if (award.GetType() == WinStreakAwardType.PowerUp)
            {
                PowerUpAward powUp = award as PowerUpAward;
                _prefabs[award.GetType()].GetComponent<StringAwardValue>().SetString(powUp.GetId());
            }
            _prefabs[award.GetType()].SetActive(true);
        }
        LeftIconsGrid.repositionNow = true;

        // Place icons to the top of the list
        Vector3 pos = LeftIconsGrid.transform.localPosition;
        // The offset is 50 per award plus one extra slot, and one more slot past two awards: 2
        // awards give 150, 3 give 250.
        pos= new Vector3(pos.x, (awards.Count + 1 + (awards.Count > 2 ? 1 : 0)) * 50, pos.z);
        LeftIconsGrid.transform.localPosition = pos;
    }
    
    private void OnSuccessLoadLeague(DatabaseObject[] result)
    {
        // A failed or empty lookup leaves the bounds labels and the rating bar target untouched.
        if (result == null)
        {
            return;
        }
        if (result.Length > 0)
        {
            int lower = result[0].GetInt("Lower");
            int upper = result[0].GetInt("Upper");
            LowRating.text = lower.ToString();
            HighRating.text = upper.ToString();

            // Gives the rank's position within the league. Lower 1000, upper 1500 and rank 1200
            // give 0.4, which is then clamped to 0..1.
            _rankSliderMax = (float)(_rank - lower) / (float)(upper - lower);
            _rankSliderMax = _rankSliderMax < 0 ? 0 : _rankSliderMax;
            _rankSliderMax = _rankSliderMax > 1 ? 1 : _rankSliderMax;

            // Reports the league range, for example "1000-1500", as custom dimension 6.
            GoogleAnalytics.SendDimension(6, lower + "-" + upper);
        }
    }

    public IEnumerator InitWinStreakAwards(List<WinStreakAward> awards)
    {
        // The glow that Update showed is hidden again while the bonuses are added.
        WinStreakGlow.SetActive(false);

        // Looks up two bonuses: one for the current mech's corporation and skin, and one for the
        // corporation alone. Null means there is no such bonus.
        BonusConstructor bonusPaint = ItemsConstructor<BonusConstructor, BonusContext>.Instance;
        MechContext currentMechs = PlayerIONetwork.Instance.Player.CurrentMechContext;
        BonusContext bonus = bonusPaint.GetContextBySkin(currentMechs.Body.Corporation, currentMechs.SkinId);

        BonusContext bonusCorporation = bonusPaint.GetContextByCorporation(PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Corporation);
        
        // Every adder waits one second after creation before it starts counting.
        float delay = 1;
        if (bonus != null)
        {
            PaintBonusAwardPrefab.name = "item" + 0;
            // A bonus gets an adder and a 0.8-second pause only when it grants experience or soft
            // currency. Its amounts are percentages of the base rewards; for example, 15 percent
            // of 200 experience gives 30.
            if (bonus.Experience > 0 || bonus.SoftCurrency > 0)
            {
                _adders.Add(new PaintBonusAdder(this,
                                                (int)(_baseExperienceAward * bonus.Experience / 100f),
                                                (int)(_baseSoftCurrencyAward * bonus.SoftCurrency / 100f),
                                                0.8f,
                                                delay,
                                                PaintBonusAwardPrefab.GetComponent<AwardTwoValue>()));
                
                yield return new WaitForSeconds(0.8f);
            }
        }

        if (bonusCorporation != null)
        {
            CorporationAwardPrefab.name = "item" + 1;
            if (bonusCorporation.Experience > 0 || bonusCorporation.SoftCurrency > 0)
            {
                _adders.Add(new PaintBonusAdder(this,
                                                (int)(_baseExperienceAward * bonusCorporation.Experience / 100f),
                                                (int)(_baseSoftCurrencyAward * bonusCorporation.SoftCurrency / 100f),
                                                0.8f,
                                                delay,
                                                CorporationAwardPrefab.GetComponent<AwardTwoValue>()));
                
                yield return new WaitForSeconds(0.8f);
            }
        }

        for (int i = 0; i < awards.Count; i++)
        {
            WinStreakAward award = awards[i];
            GameObject newaward = _prefabs[award.GetType()];
            // Awards are named from the end: with three awards they become item4, item3 and item2,
            // after item0 and item1 for the two bonuses.
            newaward.name = "item" + (awards.Count - i + 1);

            newaward.GetComponent<AwardValue>().SetValue(award.GetValue());
            // Only the soft currency and experience multipliers get adders, each adding value
            // percent of its base reward; for example, 20 percent of 500 credits adds 100. Every
            // award, even one without an adder, is followed by a 0.8-second pause.
            if (award.GetType() == WinStreakAwardType.SoftCurrencyMultiplier)
            {
                _adders.Add(new CreditsAdder(this,
                                             (int)(_baseSoftCurrencyAward * (award.GetValue() / 100f)),
                                             0.8f,
                                             delay,
                                             newaward.GetComponent<AwardValue>()));
            }
            else if (award.GetType() == WinStreakAwardType.ExpMultiplier)
            {
                _adders.Add(new ExperienceAdder(this,
                                                (int)(_baseExperienceAward * (award.GetValue() / 100f)),
                                                0.8f,
                                                delay,
                                                newaward.GetComponent<AwardValue>()));
            }
            else if (award.GetType() == WinStreakAwardType.PowerUp)
            {
                newaward.GetComponent<StringAwardValue>();
            }
            yield return new WaitForSeconds(0.8f);
        }
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void Update()
    {
        // The streak bar fills at its speed per second until it reaches 1. The block below then
        // runs once, guarded by WinStreakProgressBarAnimationEnded.
        if (WinStreakProgressBar.sliderValue < 1.0)
        {
            WinStreakProgressBar.sliderValue += Time.deltaTime * WinStreakProgressBarAnimationSpeed;
        }
        else if(!WinStreakProgressBarAnimationEnded)
        {
            WinStreakGlow.SetActive(true);
            // The bar's background and foreground get the same highlight color.
            WinStreakProgressBarBackGround.color = new Color(0xff/255.0f, 0xde/255.0f, 0x17/255.0f);
            WinStreakProgressBar.foreground.gameObject.GetComponent<UISprite>().color = new Color(0xff/255.0f, 0xde/255.0f, 0x17/255.0f);
            WinStreakProgressBarAnimationEnded = true;

            // The check is repeated here because the awards may be ready before the bar finishes.
            CheckAnimationEndedAndStatisticsLoaded();
        }

        // The rating bar grows until it reaches the league fraction, and the last frame's step can
        // carry it slightly past.
        if (RatingProgressBar.sliderValue < _rankSliderMax)
        {
            RatingProgressBar.sliderValue += Time.deltaTime * RankingProgressBarAnimationSpeed;
        }
        

        // Adders change the current totals, so the labels are refreshed after them.
        foreach (RewardAnimatedAdder adder in _adders)
        {
            adder.Update();
        }
        
        ExperienceReward.text = CurrentExperienceAward.ToString();
        CreditsReward.text = CurrentSoftCurrencyAward.ToString();
    }

    private void CheckAnimationEndedAndStatisticsLoaded()
    {
        if (WinStreakProgressBarAnimationEnded && _winStreakAwards.Inited)
        {
            base.StartCoroutine(InitWinStreakAwards(_winStreakAwards.GetAwards()));
        }
    }

    private void FacebookShare()
    {
        // Posting needs a login with a non-empty access token. Otherwise the login flow of the
        // FacebookLoggingIn component on this object is started instead.
        if (FB.IsLoggedIn && !string.IsNullOrEmpty(FB.AccessToken))
        {
            GoogleAnalytics.SendSocial("Facebook", "Share", "Victory");
            FB.Feed(
                string.Empty,
                FacebookStrings.DownloadLink,
                FacebookStrings.AppName,
                "by Lanretec Labs",
                string.Format(FacebookStrings.WinMessage, EnemyName.text),
                FacebookStrings.AppIcon,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                null);
            // After posting, 50 is saved under FacebookShare and the share button is hidden.
            PlayerPrefs.SetInt("FacebookShare", 50);
            PlayerPrefs.Save();
            FacebookButton.SetActive(false);
        }
        else
        {
            base.gameObject.GetComponent<FacebookLoggingIn>().OnLoginClicked();
        }
    }
    
    private void FacebookResponse(string response)
    {
        Debug.Log("posted: " + response);
    }

    public void AddEventHandlers()
    {
    }

    public void RemoveEventHandlers()
    {
    }

    public void PlayGlowSound()
    {
        this.audio.clip = RewardGlowSound;
        this.audio.Play();
    }

    /// <summary>
    /// Hands out one of two looping counter sounds. It returns 1 or 2 for the channel now playing,
    /// or 0 when both are busy, and StopRewardCounter ignores 0.
    /// </summary>
    public int PlayRewardCounter()
    {
        if (!channel1)
        {
            PlayRewardCounter1();
            return 1;
        }
        else if (!channel2)
        {
            PlayRewardCounter2();
            return 2;
        }
        return 0;

    }

    public void StopRewardCounter(int channel)
    { 
        Debug.Log("stop counter: " + channel);
        // Any channel other than 1 or 2, including 0, stops nothing.
        switch (channel)
        {
            case 1:
                StopRewardCounter1();
                break;
            case 2:
                StopRewardCounter2();
                break;
        }
    }

    public void PlayRewardCounter1()
    {
        Debug.Log("play counter: 1");
        RewardCounterLoop1.Play();

        channel1 = true;
    }

    public void StopRewardCounter1()
    {
        RewardCounterLoop1.Stop();

        channel1 = false;
    }

    public void PlayRewardCounter2()
    {
        Debug.Log("play counter: 2");
        RewardCounterLoop2.Play();

        channel2 = true;
    }

    public void StopRewardCounter2()
    {
        RewardCounterLoop2.Stop();

        channel2 = false;
    }

}

/// <summary>
/// Base for reward adders that raise a total in steps spread over a given time. The subclasses
/// shown set _sinceLastAdding to minus their delay, supply AddValue for each step and supply Start
/// for the glow.
/// </summary>
public abstract class AnimatedAdder : RewardAnimatedAdder
{
    private bool _enabled = true;
    protected WinPopup _winPopup;
    private int _toAdd;
    private float oncePer;
    private int addPer;
    private int added;
    /// <summary>
    /// Negative while the start delay runs; afterwards it counts the seconds since the last step.
    /// </summary>
    protected float _sinceLastAdding;
    private bool _started = false;
    private int _channel = 0;


    protected abstract void AddValue(int value);
    protected abstract void Start();

    public AnimatedAdder(WinPopup winPopup, int toAdd, float seconds)
    { 
        _winPopup = winPopup;
        // Adds one unit per step: 10 units over 0.8 seconds gives a step every 0.08 seconds. With
        // nothing to add, the interval is the whole time.
        oncePer = toAdd > 0 ? seconds / toAdd : seconds;
        addPer = 1;
        _toAdd = toAdd;
        // Steps are limited to one per thirtieth of a second, and each step adds more instead. For
        // example, 100 over 0.8 seconds gives 24 steps of (int)(100 / 24) = 4.
        if (oncePer < 0.0333333333f)
        {
            oncePer = 0.0333333333f;
            float iterations = seconds / oncePer;
            addPer = (int) (toAdd / iterations);
        }
    }

    public void Update()
    {
        if (!_enabled)
        {
            return;
        }
        _sinceLastAdding += Time.deltaTime;
        // The first frame after the delay only starts the glow and takes a sound channel; counting
        // starts on later frames.
        if (_sinceLastAdding > 0 && !_started)
        {
            Start();
            _channel = _winPopup.PlayRewardCounter();
            _started = true;
        }
        else if (_sinceLastAdding >= oncePer && added < _toAdd)
        {
            _sinceLastAdding = 0;
            added += addPer;
            int toAdd = addPer;
            // The last step is cut so the total is hit exactly: 110 in steps of 4 would reach 112
            // after 28 steps, so that step adds 2 and the adder stops.
            if (added > _toAdd)
            {
                toAdd = addPer - (added - _toAdd);
                _enabled = false;
                _winPopup.StopRewardCounter(_channel);
            }
            AddValue(toAdd);
        }
        else if (_sinceLastAdding >= oncePer)
        {
            // Reached when the total was met exactly, as with 100 in 25 steps of 4, or when there
            // was nothing to add. One more interval passes before the adder stops and releases its
            // channel.
            _enabled = false;
            _winPopup.StopRewardCounter(_channel);
        }
    }
}

/// <summary>
/// Adds credits to the popup's soft currency total and glows its award icon when counting starts.
/// </summary>
public class CreditsAdder : AnimatedAdder
{
    private AwardValue _awardIcon;

    public CreditsAdder(WinPopup winPopup, int toAdd, float seconds, float delay, AwardValue awardIcon)
        : base(winPopup, toAdd, seconds)
    {
        // Reports the full amount as metric 5 at construction, before any of it is counted.
        GoogleAnalytics.IncMetric(5, toAdd.ToString());
        // Set after the base constructor has run, so the first Start waits delay seconds.
        _sinceLastAdding = -delay;
        _awardIcon = awardIcon;
    }

    protected override void AddValue(int value)
    {
        _winPopup.CurrentSoftCurrencyAward += value;
    }


    protected override void Start()
    {
        _awardIcon.PlayGlowAnimation();
        _winPopup.PlayGlowSound();
    }
}

public class ExperienceAdder : AnimatedAdder
{
    private AwardValue _awardIcon;

    public ExperienceAdder(WinPopup winPopup, int toAdd, float seconds, float delay, AwardValue awardIcon)
        : base(winPopup, toAdd, seconds)
    {
        // As in CreditsAdder, the full amount is reported at construction, here as metric 4.
        GoogleAnalytics.IncMetric(4, toAdd.ToString());
        _sinceLastAdding = -delay;
        _awardIcon = awardIcon;
    }

    protected override void AddValue(int value)
    {
        _winPopup.CurrentExperienceAward += value;
    }


    protected override void Start()
    {
        _awardIcon.PlayGlowAnimation();
        _winPopup.PlayGlowSound();
    }
}

/// <summary>
/// Adds experience and soft currency together for a paint or corporation bonus, and glows its
/// two-value icon at start.
/// </summary>
public class PaintBonusAdder : AnimatedTwoAdder
{
    private AwardTwoValue _awardIcon;

    public PaintBonusAdder(WinPopup winPopup, int toAddExp, int toAddSC, float seconds, float delay, AwardTwoValue awardIcon)
        : base(winPopup, toAddExp, toAddSC, seconds)
    {
        _sinceLastAdding = -delay;
        _awardIcon = awardIcon;
    }

    /// <summary>
    /// Each step raises both popup totals by their own share.
    /// </summary>
    protected override void AddValue(int valueExp, int valueSC)
    {
        _winPopup.CurrentExperienceAward += valueExp;
        _winPopup.CurrentSoftCurrencyAward += valueSC;
    }


    protected override void Start()
    {
        _awardIcon.PlayGlowAnimation();
        _winPopup.PlayGlowSound();
    }
}
