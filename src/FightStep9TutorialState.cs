/// <summary>
/// Rocket launcher fight screen; its next button moves on to DelayStep6, which starts the battle.
/// </summary>
public class FightStep9TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep6;
    }
}
