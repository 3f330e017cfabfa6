/// <summary>
/// Power-up fight screen: equips the tutorial power-ups; its next button moves on to DelayStep4.
/// </summary>
public class FightStep7TutorialState : BaseTutorialState
{
    public override void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("powerUpTutorialEquip", null);
    }

    public override TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep4;
    }
}
