/// <summary>
/// Tabs of the currency panel.
/// </summary>
public enum CurrencyPanelTab
{
    Credits,
    Material,
    Energy
}
