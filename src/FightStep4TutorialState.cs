/// <summary>
/// Stops the robots for the restore-button screen; its next button moves on to FightStep5.
/// </summary>
public class FightStep4TutorialState : TutorialState
{
    public void OnEnter()
    {
        // Empty args leave NewState at its default value.
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep5;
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
