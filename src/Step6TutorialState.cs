/// <summary>
/// Hangar screen after the power-up practice fight, which it marks completed; its next button moves
/// on to FightStep12.
/// </summary>
public class Step6TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        Complete(TrainHandler.PowerUpTrainCompleted);
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep12;
    }
}
