/// <summary>
/// One step of the tutorial state machine driven by Tutorial.
/// </summary>
public interface TutorialState
{
    void Init();
    void OnEnter();
    void OnExit();
    void Update();
    TutorialSteps NextStep();
}
