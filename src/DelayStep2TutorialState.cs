/*
 * Tutorial step that switches the shooting range into battle mode and moves on to FightStep4 on
 * whichever comes first: a "showRestoreButton" event, a "botHealthLess90" event, or seven seconds
 * passing. Both handlers are added on enter and removed on exit, so they stop reacting once the
 * step is left.
 */
using System;
using UnityEngine;

public class DelayStep2TutorialState : TutorialState {

    float _timer;

    public void OnEnter()
    {
        EventDispatcher.Instance.AddEventHandler("showRestoreButton", OnShowRestoreButton);
        EventDispatcher.Instance.AddEventHandler("botHealthLess90", OnShowRestoreButton);
        _timer = 7.0f;
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs
            {
                NewState = MovementState.Battle
            });
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep4;
    }

    public void OnExit()
    {
        EventDispatcher.Instance.RemoveEventHandler("showRestoreButton", OnShowRestoreButton);
        EventDispatcher.Instance.RemoveEventHandler("botHealthLess90", OnShowRestoreButton);
    }

    public void Init()
    {
    }

    public void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0f)
        {
            // The timeout goes through the same handler as the events, so all three triggers
            // advance in the same way; the null argument is never read.
            OnShowRestoreButton(null);
        }
    }

    void OnShowRestoreButton(EventArgs obj)
    {
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
    }
}
