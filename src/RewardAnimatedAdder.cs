/// <summary>
/// A reward counter that the end popups animate every frame.
/// </summary>
public interface RewardAnimatedAdder
{
    void Update();
}
