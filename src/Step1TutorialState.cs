/// <summary>
/// First Hangar screen; the screen's next button moves on to Step2.
/// </summary>
public class Step1TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.Step2;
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
