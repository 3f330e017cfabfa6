/// <summary>
/// Last Hangar screen before the first practice fight; its next button moves on to FightStep1.
/// </summary>
public class Step4TutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep1;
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
