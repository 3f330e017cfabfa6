/*
 * Rate-us popup where the player picks one to five stars, by button or slider, and then rates.
 * Rate stores a rated flag, pays a reward chosen by the mark and shows a result screen. Marks
 * below 4 pay soft currency and show the bad-mark screen, while 4 or 5 pay hard currency and show
 * the good-mark screen. The rate button's collider is switched off on each open and comes back on
 * once a star is picked. Later, VisitMarket and CollectBadReward each close the popup through
 * hideHangarPopup.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateUsPopup : MonoBehaviour
{
    public const string IsRatedUs = "isRatedUs";

    private const string StarGray = "star-gray";
    private const string StarYellow = "star-yellow";

    private enum RateScreens
    {
        RateUs,
        BadMark,
        GoodMark
    }

    public List<UISprite> Stars;
    public GameObject RateButton;
    public GameObject RateUsScreen;
    public GameObject BadMarkScreen;
    public GameObject GoodMarkScreen;
    public UILabel BadReward;
    public UILabel GoodReward;

    private int mark;
    private int reward;

    /// <summary>
    /// Reward per mark, indexed by mark - 1: 1 star gives 100 and 3 give 300 in soft currency,
    /// while 4 give 10 and 5 give 20 in hard currency.
    /// </summary>
    private List<int> rewards = new List<int> { 100, 200, 300, 10, 20 };

    private void OnEnable()
    {
        foreach (UISprite star in Stars)
        {
            star.spriteName = StarGray;
        }

        // Turned off on every open; Star turns it back on.
        RateButton.collider.enabled = false;
        RateUsScreen.SetActive(true);
        BadMarkScreen.SetActive(false);
        GoodMarkScreen.SetActive(false);
    }


    private void Star(int stars)
    {
        mark = stars;
        // Indices below stars turn yellow, so stars = 3 lights indices 0 to 2.
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].spriteName = i < stars ? StarYellow : StarGray;
            Stars[i].MakePixelPerfect();
        }

        if (!RateButton.collider.enabled)
        {
            RateButton.collider.enabled = true;
        }
    }

    private bool _swipe = false;
    private float _swipeY = 0;
    private float _swipeRange = 100;

    void OnSliderChange(float value)
    {
        // Values under 0.01 pick nothing, so the slider's start position leaves the stars unset.
        if (value < 0.01f)
        {
            return;
        }

        // Maps 0 to 1 onto 1 to 5 stars: 0.3 gives round(1.2) = 1, so 2 stars, and 1.0 gives 5.
        int v = Mathf.RoundToInt(value * 4);
        Star(v + 1);
        Debug.Log(value);
    }

    private void Star1()
    {
        Star(1);
    }

    private void Star2()
    {
        Star(2);
    }

    private void Star3()
    {
        Star(3);
    }

    private void Star4()
    {
        Star(4);
    }

    private void Star5()
    {
        Star(5);
    }

    public void Rate()
    {
        PlayerPrefs.SetInt(IsRatedUs, 1);
        PlayerPrefs.Save();

        CalculateReward();

        // A mark of 0 also takes this branch.
        if (mark < 4)
        {
            BadReward.text = reward.ToString();
            PlayerIONetwork.Instance.Player.SoftCurrency += reward;
            SwitchScreen(RateScreens.BadMark);
        }
        else
        {
            GoodReward.text = reward.ToString();

            PlayerIONetwork.Instance.Player.HardCurrency += reward;
            SwitchScreen(RateScreens.GoodMark);
        }

        // Saves the player after the currency change.
        PlayerIONetwork.Instance.Player.SaveToDb();
    }

    public void Later()
    {
        EventDispatcher.Instance.Dispatch("hideHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
    }

    public void VisitMarket()
    {
        Application.OpenURL(FacebookStrings.MarketMagnetLink);

        EventDispatcher.Instance.Dispatch("hideHangarPopup",
                                          new PopupEventArgs(HangarPopups.RateUsPopup));
    }

    public void CollectBadReward()
    {
        EventDispatcher.Instance.Dispatch("hideHangarPopup",
                                          new PopupEventArgs(HangarPopups.RateUsPopup));
    }

    /// <summary>
    /// Leaves exactly one of the three screens active.
    /// </summary>
    private void SwitchScreen(RateScreens screen)
    {
        switch (screen)
        {
            case RateScreens.BadMark:
                BadMarkScreen.SetActive(true);
                GoodMarkScreen.SetActive(false);
                RateUsScreen.SetActive(false);
                break;

            case RateScreens.GoodMark:
                BadMarkScreen.SetActive(false);
                GoodMarkScreen.SetActive(true);
                RateUsScreen.SetActive(false);
                break;

            case RateScreens.RateUs:
                BadMarkScreen.SetActive(false);
                GoodMarkScreen.SetActive(false);
                RateUsScreen.SetActive(true);
                break;
        }
    }

    private void CalculateReward()
    {
        // A mark outside 1 to the list count leaves reward at its previous value, 0 if never set.
        if (mark > 0 && mark <= rewards.Count)
        {
            reward = rewards[mark - 1];
        }
    }
}
