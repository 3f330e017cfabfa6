/// <summary>
/// Shared base for the tutorial screens: nothing to set up or tear down unless a step says so; the
/// screen's next button moves on to the step NextStep names.
/// </summary>
public abstract class BaseTutorialState : TutorialState
{
    public virtual void OnEnter()
    {
    }

    public abstract TutorialSteps NextStep();

    public virtual void OnExit()
    {
    }

    public void Init()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Marks practice fights (TrainHandler's TutorialTrain flags) completed and saves the player.
    /// </summary>
    protected static void Complete(params string[] trains)
    {
        var player = PlayerIONetwork.Instance.Player;
        foreach (var train in trains)
        {
            player.TutorialTrain[train] = true;
        }
        player.SaveToDb();
    }
}
