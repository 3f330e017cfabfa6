/// <summary>
/// Bonus counter for the lose popup: it starts delay seconds late by setting the shared timer
/// negative. On start it glows its award icon and plays the popup's glow sound. Each step is added
/// to the popup's current experience and currency awards, which the popup shows.
/// </summary>
public class PaintBonusLoseAdder : AnimatedTwoLoseAdder
{
    private AwardTwoValue _awardIcon;

    public PaintBonusLoseAdder(LosePopup losePopup, int toAddExp, int toAddSC, float seconds, float delay, AwardTwoValue awardIcon)
      : base(losePopup,toAddExp,toAddSC,seconds)
    {
        _sinceLastAdding = -delay;
        _awardIcon = awardIcon;
    }

    protected override void AddValue(int valueExp, int valueSC)
    {
        _losePopup.CurrentExperienceAward += valueExp;
        _losePopup.CurrentSoftCurrencyAward += valueSC;
    }

    protected override void Start()
    {
        _awardIcon.PlayGlowAnimation();
        _losePopup.PlayGlowSound();
    }
}
