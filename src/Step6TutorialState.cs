/// <summary>
/// Hangar screen after the power-up practice fight, which it marks completed; its next button moves
/// on to FightStep12.
/// </summary>
public class Step6TutorialState : TutorialState
{
    public void OnEnter()
    {
        var player = PlayerIONetwork.Instance.Player;
        player.TutorialTrain[TrainHandler.PowerUpTrainCompleted] = true;
        player.SaveToDb();
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep12;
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
