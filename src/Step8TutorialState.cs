/// <summary>
/// Last Hangar screen: marks the rocket launcher practice fight and the tutorial completed; its
/// next button ends the tutorial.
/// </summary>
public class Step8TutorialState : TutorialState
{
    public void OnEnter()
    {
        var player = PlayerIONetwork.Instance.Player;
        player.TutorialTrain[TrainHandler.RocketLauncherTrainCompleted] = true;
        // The server flag keeps Tutorial from restarting the tutorial on a new device.
        player.TutorialTrain[TrainHandler.TutorialCompleted] = true;
        player.SaveToDb();
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.NoTutorial;
    }

    public void OnExit()
    {
    }

    public void Init()
    {
    }

    public void Update()
    {
    }
}
