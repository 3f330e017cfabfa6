/// <summary>
/// Hangar screen; its next button moves on to Step4.
/// </summary>
public class Step3TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.Step4;
    }
}
