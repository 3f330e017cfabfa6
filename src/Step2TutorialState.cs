/// <summary>
/// Hangar screen; its next button moves on to Step3.
/// </summary>
public class Step2TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.Step3;
    }
}
