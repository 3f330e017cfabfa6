/// <summary>
/// First Hangar screen; its next button moves on to Step2.
/// </summary>
public class Step1TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.Step2;
    }
}
