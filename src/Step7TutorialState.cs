/// <summary>
/// Hangar screen after the cannon practice fight, which it marks completed; its next button moves
/// on to FightStep13.
/// </summary>
public class Step7TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        Complete(TrainHandler.CanonTrainCompleted);
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep13;
    }
}
