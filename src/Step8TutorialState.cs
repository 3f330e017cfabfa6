/// <summary>
/// Last Hangar screen: marks the rocket launcher practice fight and the tutorial completed; its
/// next button ends the tutorial.
/// </summary>
public class Step8TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        // The server flag keeps Tutorial from restarting the tutorial on a new device.
        Complete(TrainHandler.RocketLauncherTrainCompleted, TrainHandler.TutorialCompleted);
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.NoTutorial;
    }
}
