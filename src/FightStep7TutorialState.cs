/// <summary>
/// Power-up fight screen: equips the tutorial power-ups; its next button moves on to DelayStep4.
/// </summary>
public class FightStep7TutorialState : TutorialState
{
    public void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("powerUpTutorialEquip", null);
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.DelayStep4;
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
