/// <summary>
/// Hangar screen; the screen's next button moves on to Step4.
/// </summary>
public class Step3TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.Step4;
    }

    public void OnExit()
    {
    }

    public void Init()
    {
    }

    public void Update()
    {
    }
}
