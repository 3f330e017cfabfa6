/// <summary>
/// Rocket launcher fight screen; its next button moves on to DelayStep6, which starts the battle.
/// </summary>
public class FightStep9TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep6;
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
