/*
 * Tutorial step that puts the shooting range into battle mode. When "botHealthLess0" arrives, it
 * requests the next step, Step7, and dispatches "retreatButtonClicked" to leave the fight. The
 * handler is held only between OnEnter and OnExit.
 */
using System;

public class DelayStep5TutorialState : TutorialState
{
    float _timer;
    bool _isStartTimer;
    public void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs()
        {
            NewState = MovementState.Battle
        });
        EventDispatcher.Instance.AddEventHandler("botHealthLess0", OnEndGame);
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.Step7;
    }

    public void OnExit()
    {
        EventDispatcher.Instance.RemoveEventHandler("botHealthLess0", OnEndGame);
    }

    public void Init()
    {
    }

    public void Update()
    {
        
    }

    void OnEndGame(EventArgs obj)
    {
        // No guard here, so every "botHealthLess0" received while subscribed repeats both
        // dispatches, step request first.
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
        EventDispatcher.Instance.Dispatch("retreatButtonClicked", new EventArgs());
    }
}
