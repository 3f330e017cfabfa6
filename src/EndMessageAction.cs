using System;
using PlayerIOClient;

/// <summary>
/// Turns the server's "sv_endgassme" into the "endGame" event that ends the battle; the battle time
/// travels as float seconds.
/// </summary>
public class EndMessageAction : IMessageAction
{
    public EndMessageAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.Endgame;
        }
    }

    public void UpdateAction(Message message)
    {
        var args = new EndGameEventArgs();
        args.BattleTime = TimeSpan.FromSeconds(message.GetFloat(0));
        args.ExperienceForBattle = message.GetUInt(1);
        args.HealthWinner = message.GetFloat(2);
        args.IsWin = message.GetBoolean(3);
        args.MoneyForBattle = message.GetUInt(4);
        args.EnemyUsername = message.GetString(5);
        args.EnemyLevel = message.GetUInt(6);
        args.Rank = message.GetInt(7);
        EventDispatcher.Instance.Dispatch("endGame", args);
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
