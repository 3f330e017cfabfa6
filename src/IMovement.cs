/// <summary>
/// A movement that AI ticks every frame.
/// </summary>
public interface IMovement
{
    void Update();
}
