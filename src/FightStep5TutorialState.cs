/// <summary>
/// Fight screen; its next button moves on to DelayStep3, the fight to the end.
/// </summary>
public class FightStep5TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep3;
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
