/// <summary>
/// Entry of the rocket launcher practice fight; in BattleField it moves on to FightStep9.
/// </summary>
public class FightStep13TutorialState : PracticeFightTutorialState
{
    public override TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep9;
    }
}
