/// <summary>
/// Fight screen; its next button moves on to DelayStep2, which starts the battle.
/// </summary>
public class FightStep3TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep2;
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
