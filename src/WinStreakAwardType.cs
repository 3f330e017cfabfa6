/// <summary>
/// Kinds of win streak award.
/// </summary>
public enum WinStreakAwardType
{
    Energy,
    ExpMultiplier,
    SoftCurrencyMultiplier,
    HardCurrency,
    PaintBonus,
    CorporationBonus,
    PowerUp
}
