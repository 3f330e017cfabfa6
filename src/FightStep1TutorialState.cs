/// <summary>
/// Entry of the first practice fight (machine guns); in BattleField it shows the activate slider
/// and moves on to ActivateStep, which waits for the mech to be activated.
/// </summary>
public class FightStep1TutorialState : PracticeFightTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.ActivateStep;
    }

    public override void Update()
    {
        // A training fight shows no activate slider by itself (LoadingGame); this one asks for it.
        if (InBattle)
        {
            EventDispatcher.Instance.Dispatch("enableActivateSlider", null);
        }
        base.Update();
    }
}
