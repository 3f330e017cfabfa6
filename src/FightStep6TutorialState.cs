/// <summary>
/// Entry of the power-up practice fight (machine guns); in BattleField it moves on to FightStep7.
/// </summary>
public class FightStep6TutorialState : PracticeFightTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep7;
    }
}
