using PlayerIOClient;

/// <summary>
/// Takes the service room's leaderboard answers; the leaderboard panels read BigDB instead, so
/// nothing is done with them.
/// </summary>
public class LeaderboardAnswerListAction : IMessageAction
{
    public LeaderboardAnswerListAction()
    {
    }

    public string Type
    {
        get
        {
            return "sv_lb_answer";
        }
    }

    public void UpdateAction(Message message)
    {
    }

    public void InstantAction(Message message)
    {
    }
}
