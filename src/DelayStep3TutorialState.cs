/*
 * Tutorial step that starts a battle against the training target. When the bot's health falls to
 * zero, it dispatches a fixed winning "endGame" result and then, three seconds later, requests the
 * next step, FightStep10. _isStartTimer does two jobs: it gates the countdown in Update and it
 * stops the end-game result from being sent twice.
 */
using System;

public class DelayStep3TutorialState : TutorialState
{
    float _timer;
    bool _isStartTimer;
    public void OnEnter()
    {
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs()
        {
            NewState = MovementState.Battle
        });
        // Subscribed only between OnEnter and OnExit.
        EventDispatcher.Instance.AddEventHandler("botHealthLess0", OnEndGame);
    }

    void OnEndGame(EventArgs obj)
    {
        // Later hits on the dead bot raise "botHealthLess0" again; the game ends only once.
        if (_isStartTimer)
            return;
        var args = new EndGameEventArgs();
        // Every result value is a constant, not measured from the fight.
        args.BattleTime = TimeSpan.FromSeconds(30);
        args.ExperienceForBattle = 100;
        args.HealthWinner = 100;
        args.IsWin = true;
        args.MoneyForBattle = 100;
        args.EnemyUsername = "Training Target";
        args.EnemyLevel = 1;
        args.Rank = 1000;
        EventDispatcher.Instance.Dispatch("endGame", args);
        // Set after the dispatch, so Update runs the 3 s countdown from the next frame and then
        // requests the step change.
        _isStartTimer = true;
        _timer = 3.0f;
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep10;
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
        if (!_isStartTimer)
            return;
        _timer -= UnityEngine.Time.deltaTime;
        if (_timer > 0f)
            return;
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
    }
}
