/// <summary>
/// Groups that each get their own back-button event.
/// </summary>
public enum GroupId
{
    PanelManager,
    InfoHub,
    Popups,
    Smuggler,
    Tutorial,
    Leaderboard,
    Profile
}
