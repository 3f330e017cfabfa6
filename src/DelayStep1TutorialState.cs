/*
 * Tutorial step that waits three seconds after entry and then requests the next step, FightStep3,
 * through the "tutorialNextStep" event.
 */
using UnityEngine;

public class DelayStep1TutorialState : TutorialState {

    float _timer;

    public void OnEnter()
    {
        // Reset on every entry, so entering again restarts the full delay.
        _timer = 3.0f;
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep3;
    }

    public void OnExit()
    {
    }

    public void Init()
    {
    }

    public void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0f)
        {
            EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
        }
    }
}
