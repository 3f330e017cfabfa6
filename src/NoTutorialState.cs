/// <summary>
/// No tutorial: does nothing and stays here.
/// </summary>
public class NoTutorialState : BaseTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.NoTutorial;
    }
}
