using System;

/// <summary>
/// Last screen of the first practice fight; leaving the battle moves on to Step5.
/// </summary>
public class FightStep11TutorialState : TutorialState
{
    public void OnEnter()
    {
        EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnRetreat);
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.Step5;
    }

    public void OnExit()
    {
        EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnRetreat);
    }

    public void Init()
    {
    }

    public void Update()
    {
    }

    void OnRetreat(EventArgs obj)
    {
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
    }
}
