/// <summary>
/// Last Hangar screen before the first practice fight; its next button moves on to FightStep1.
/// </summary>
public class Step4TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep1;
    }
}
