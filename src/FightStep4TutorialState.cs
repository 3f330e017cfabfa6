/// <summary>
/// Stops the robots for the restore-button screen; its next button moves on to FightStep5.
/// </summary>
public class FightStep4TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        // Empty args leave NewState at its default value.
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep5;
    }
}
