/// <summary>
/// Hangar screen after the first practice fight; its next button moves on to FightStep6.
/// </summary>
public class Step5TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep6;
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
