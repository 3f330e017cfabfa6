/// <summary>
/// Fight screen; its next button moves on to DelayStep3, the fight to the end.
/// </summary>
public class FightStep5TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep3;
    }
}
