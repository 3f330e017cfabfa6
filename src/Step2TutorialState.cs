/// <summary>
/// Hangar screen; the screen's next button moves on to Step3.
/// </summary>
public class Step2TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.Step3;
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
