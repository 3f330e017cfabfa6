/// <summary>
/// Cannon fight screen; its next button moves on to DelayStep5, which starts the battle.
/// </summary>
public class FightStep8TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep5;
    }
}
