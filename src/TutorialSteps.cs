/// <summary>
/// Tutorial steps, stored as int under PlayerPrefs "TutorialStep". Step1 is 1; the numbered runs
/// are consecutive, which BoostsTutorial relies on.
/// </summary>
public enum TutorialSteps
{
    NoTutorial = 0,
    Step1 = 1,
    Step2,
    Step3,
    Step4,
    Step5,
    Step6,
    Step7,
    Step8,
    FightStep1,
    FightStep2,
    FightStep3,
    FightStep4,
    FightStep5,
    FightStep6,
    FightStep7,
    FightStep8,
    FightStep9,
    FightStep10,
    FightStep11,
    FightStep12,
    FightStep13,
    DelayStep1,
    DelayStep2,
    DelayStep3,
    DelayStep4,
    DelayStep5,
    DelayStep6,
    ActivateStep,
    // The tutorial stores NoTutorial once it is over; these names read that same value.
    None = NoTutorial,
    NotPlaying = NoTutorial,
    Done = NoTutorial,
    NotStarted = ActivateStep + 1,
    FightingWithBot
}
