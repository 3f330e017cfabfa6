/// <summary>
/// Entry of the cannon practice fight; in BattleField it moves on to FightStep8.
/// </summary>
public class FightStep12TutorialState : PracticeFightTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep8;
    }
}
