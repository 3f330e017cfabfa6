/// <summary>
/// Hangar screen after the cannon practice fight, which it marks completed; its next button moves
/// on to FightStep13.
/// </summary>
public class Step7TutorialState : TutorialState
{
    public void OnEnter()
    {
        var player = PlayerIONetwork.Instance.Player;
        player.TutorialTrain[TrainHandler.CanonTrainCompleted] = true;
        player.SaveToDb();
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep13;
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
