/*
 * Runs the defeat screen: Init fills opponent and reward labels and asks the database for the
 * league band that holds the player's rank. The answer sets how far the rating bar should fall.
 * Update drains the bar, then once starts a coroutine that adds bonus adders. Each frame Update
 * drives those adders and copies the reward fields, which the adders raise, into the labels. Two
 * looping audio sources serve as counter sound channels handed out by PlayRewardCounter.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Assets.Scripts.Network;

using PlayerIOClient;

using UnityEngine;

public class LosePopup : MonoBehaviour
{
    public UILabel CreditsReward;
    public UILabel ExperienceReward;
    public UILabel EnemyName;
    public UILabel EnemyLevel;
    public ProfileImage EnemyPhoto;
    public UISliderNG RatingProgressBar;
    public UILabel Rating;
    public UILabel LowRating;
    public UILabel HighRating;

    public GameObject PaintBonusAwardPrefab;
    public GameObject CorporationAwardPrefab;

    public AudioClip RewardGlowSound;
    public AudioSource RewardCounterLoop1;
    public AudioSource RewardCounterLoop2;

    public float RankingProgressBarAnimationSpeed = 1f;

    /// <summary>
    /// Rewards shown on screen; bonus adders raise these, and Update copies them into the labels
    /// each frame.
    /// </summary>
    [HideInInspector]
    public int CurrentSoftCurrencyAward = 0;
    [HideInInspector]
    public int CurrentExperienceAward = 0;

    /// <summary>
    /// Bar position the rating bar drains down to; it stays 0 until the league row arrives.
    /// </summary>
    private int _rank;
    private float _rankSlider;

    /// <summary>
    /// Rewards as given to Init. Bonus percentages are taken from these, so the two bonuses do not
    /// compound.
    /// </summary>
    private int _baseSoftCurrencyAward;
    private int _baseExperienceAward;
    
    /// <summary>
    /// Set once the rating bar has reached its target, so the bonus coroutine is started only once.
    /// </summary>
    private bool _ratingProgressBarActive;
    private List<RewardAnimatedAdder> _adders = new List<RewardAnimatedAdder>();

    /// <summary>
    /// True while the matching reward counter loop is playing.
    /// </summary>
    private bool channel1;
    private bool channel2;

    public void Init(string enemyName, int enemyLevel, int creditsReward, int experienceReward, int Rank, SyncPlayer opponent)
    {
        EnemyPhoto.Init(opponent.ConnectUserId);
        _rank = Rank;
        Rating.text = _rank.ToString();

        // Asks for at most one row of the Leagues table through its Lower index, starting at the
        // player's rank. OnSuccessLoadLeague handles the answer.
        PlayerIONetwork.Instance.Client.BigDB.LoadRange("Leagues", "Lower", null, _rank, null, 1, OnSuccessLoadLeague);

        EnemyName.text = enemyName;
        int _level = enemyLevel;
        // A level of 0 is replaced by the player's own level.
        if (_level == 0)
        {
            _level = (int) PlayerIONetwork.Instance.Player.Level;
        }

        EnemyLevel.text = string.Format("Level {0}", _level);
        CreditsReward.text = creditsReward.ToString();
        ExperienceReward.text = experienceReward.ToString();

        // Background music is stopped before this popup's own AudioSource plays.
        EventDispatcher.Instance.Dispatch( "stopBackgroundMusic", EventArgs.Empty);
        audio.Play();

        _baseSoftCurrencyAward = CurrentSoftCurrencyAward = creditsReward;
        _baseExperienceAward = CurrentExperienceAward = experienceReward;
    }

    private void OnSuccessLoadLeague(DatabaseObject[] result)
    {
        if (result == null)
            return;

        if (result.Length > 0)
        {
            int _lowerRating = result[0].GetInt("Lower");
            int _higherRating = result[0].GetInt("Upper");

            LowRating.text = _lowerRating.ToString();
            HighRating.text = _higherRating.ToString();
            // Position of the rank inside the league band, clamped to 0..1. Example: band 1000 to
            // 1500 and rank 1200 give 200 / 500 = 0.4.
            _rankSlider = (float)(_rank - _lowerRating) / (float)(_higherRating - _lowerRating);

            _rankSlider = _rankSlider < 0 ? 0 : _rankSlider;
            _rankSlider = _rankSlider > 1 ? 1 : _rankSlider;

            // Reports the league band, as "lower-upper", as analytics dimension 6.
            GoogleAnalytics.SendDimension( 6, _lowerRating + "-" + _higherRating );
        }
    }

    public IEnumerator InitWinStreakAwards()
    {
        BonusConstructor _bonusPaint = ItemsConstructor<BonusConstructor, BonusContext>.Instance;
        var _currentMechs = PlayerIONetwork.Instance.Player.CurrentMechContext;

        BonusContext _bonus = _bonusPaint.GetContextBySkin(_currentMechs.Body.Corporation, _currentMechs.SkinId);
        BonusContext _bonusCorporation = _bonusPaint.GetContextByCorporation(PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Corporation);

        float delay = 1;

        // Skin bonus first, then corporation bonus, each as a percentage of the base award.
        // Example: 200 base experience and a 15 percent bonus add (int)(200 * 15 / 100f) = 30.
        // Each adder waits delay seconds, then counts for 0.8 s, and the coroutine waits 0.8 s
        // between the two.
        if (_bonus != null)
        {
            if (_bonus.Experience > 0 || _bonus.SoftCurrency > 0)
            {
                _adders.Add(new PaintBonusLoseAdder(
                    this,
                    (int) (_baseExperienceAward * _bonus.Experience / 100f),
                    (int) (_baseSoftCurrencyAward * _bonus.SoftCurrency / 100f),
                    0.8f,
                    delay,
                    PaintBonusAwardPrefab.GetComponent<AwardTwoValue>( )));
                yield return new WaitForSeconds(0.8f);
            }
        }

        if (_bonusCorporation != null)
        {
            if (_bonusCorporation.Experience > 0 || _bonusCorporation.SoftCurrency > 0)
            {
                _adders.Add(new PaintBonusLoseAdder(
                    this,
                    (int)(_baseExperienceAward * _bonusCorporation.Experience / 100f),
                    (int)(_baseSoftCurrencyAward * _bonusCorporation.SoftCurrency / 100f),
                    0.8f,
                    delay,
                    CorporationAwardPrefab.GetComponent<AwardTwoValue>()));
                yield return new WaitForSeconds(0.8f);
            }
        }
    }

	void Update( )
    {
		// The bar drains at RankingProgressBarAnimationSpeed per second until it is at or below
		// _rankSlider. The first frame it gets there starts the bonus coroutine.
		if (RatingProgressBar.sliderValue > _rankSlider)
        {
            RatingProgressBar.sliderValue -= Time.deltaTime * RankingProgressBarAnimationSpeed;
        }
        else if (!_ratingProgressBarActive)
        {
            _ratingProgressBarActive = true;
            CheckAnimationEndedAndStatisticsLoaded();
        }

        foreach (var _adder in _adders)
        {
            _adder.Update();
        }

	    ExperienceReward.text = CurrentExperienceAward.ToString();
        CreditsReward.text = CurrentSoftCurrencyAward.ToString();
    }
    
    private void CheckAnimationEndedAndStatisticsLoaded()
    {
        StartCoroutine(InitWinStreakAwards());
    }

    public void PlayGlowSound()
    {
        // The glow sound replaces the clip on the popup's AudioSource.
        audio.clip = RewardGlowSound;
        audio.Play();
    }

    /// <summary>
    /// Hands out the first free loop, 1 or 2, and returns 0 when both are busy. StopRewardCounter
    /// ignores any other number, so 0 stops nothing.
    /// </summary>
    public int PlayRewardCounter()
    {
        if (!channel1)
        {
            PlayRewardCounter1();
            return 1;
        }

        if (!channel2)
        {
            PlayRewardCounter2();
            return 2;
        }

        return 0;
    }

    public void PlayRewardCounter1()
    {
        RewardCounterLoop1.Play();
        channel1 = true;
    }

    public void PlayRewardCounter2()
    {
        RewardCounterLoop2.Play();
        channel2 = true;
    }

    public void StopRewardCounter(int channel)
    {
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

    public void StopRewardCounter1()
    {
        RewardCounterLoop1.Stop();
        channel1 = false;
    }

    public void StopRewardCounter2()
    {
        RewardCounterLoop2.Stop();
        channel2 = false;
    }
}
