/// <summary>
/// Cannon fight screen; its next button moves on to DelayStep5, which starts the battle.
/// </summary>
public class FightStep8TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep5;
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
