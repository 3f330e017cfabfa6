/// <summary>
/// One stage of the battle; BattleField calls OnExit on the old state, then OnEnter on the new one,
/// and Update every frame.
/// </summary>
public interface IBattleFieldState
{
    void OnEnter();

    void Update();

    void OnExit();
}
