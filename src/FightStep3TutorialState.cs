/// <summary>
/// Fight screen; its next button moves on to DelayStep2, which starts the battle.
/// </summary>
public class FightStep3TutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep2;
    }
}
