/// <summary>
/// Fight screen after activation; its next button moves on to DelayStep1.
/// </summary>
public class FightStep2TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep1;
    }
}
