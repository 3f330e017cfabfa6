/// <summary>
/// What drives a battle player: the local player, a remote opponent or the local bot.
/// </summary>
public interface IBehavior
{
    void Update();

    void RemoveEventHandlers();
}
