/// <summary>
/// Fight screen after activation; its next button moves on to DelayStep1.
/// </summary>
public class FightStep2TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep1;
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
