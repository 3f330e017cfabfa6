/// <summary>
/// Hangar screen after the first practice fight; its next button moves on to FightStep6.
/// </summary>
public class Step5TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep6;
    }
}
