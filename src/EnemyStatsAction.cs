using PlayerIOClient;

/// <summary>
/// Turns "pl_stats" into a "statsMessageReceived" event; nothing listens to it, and no field of the
/// message is read.
/// </summary>
public class EnemyStatsAction : IMessageAction
{
    public EnemyStatsAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.PlayerStats;
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("statsMessageReceived", System.EventArgs.Empty);
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
