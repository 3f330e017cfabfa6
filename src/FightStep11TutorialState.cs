using System;

/// <summary>
/// Last screen of the first practice fight; leaving the battle moves on to Step5.
/// </summary>
public class FightStep11TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnRetreat);
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.Step5;
    }

    public override void OnExit()
    {
        EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnRetreat);
    }

    void OnRetreat(EventArgs obj)
    {
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
    }
}
