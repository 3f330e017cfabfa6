/// <summary>
/// Tabs of the options panel.
/// </summary>
public enum SettingsPanels
{
    Game,
    Notifications,
    Sound
}
