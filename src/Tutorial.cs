/*
 * Runs the tutorial as a state machine. Each TutorialSteps value maps to a TutorialState object,
 * and the current step is kept in PlayerPrefs under "TutorialStep" so it carries across scene
 * loads and restarts. Start reads the saved step, adjusts it for the current scene, builds the
 * state table and enters the step; Update passes every frame to the current state. States advance
 * by dispatching "tutorialNextStep", which asks the current state for its successor;
 * "tutorialSetStep" jumps directly, and "tutorialSkip" ends the tutorial and returns to the
 * hangar.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using UnityEngine;

public class Tutorial : MonoBehaviour, IEventListener
{
    /// <summary>
    /// One state object per step, created in Start; GetState, SetState and Update all index it with
    /// _currentStep, so every step the tutorial can reach needs an entry.
    /// </summary>
    Dictionary<TutorialSteps, TutorialState> _states = new Dictionary<TutorialSteps, TutorialState>();
    TutorialSteps _currentStep;

    public void Start()
    {
        TutorialSteps step = GetTutorialStep();
        Dictionary<string, bool> states = PlayerIONetwork.Instance.Player.TutorialTrain;
        // A player whose TutorialTrain record marks the tutorial completed skips it even when the
        // local prefs are fresh, since a missing key reads as Step1. The change is saved at once
        // with PlayerPrefs.Save.
        if (step == TutorialSteps.Step1 && states.ContainsKey(TrainHandler.TutorialCompleted) &&
            states[TrainHandler.TutorialCompleted])
        {
            step = TutorialSteps.NoTutorial;
            PlayerPrefs.SetInt("TutorialStep", (int) step);
            PlayerPrefs.Save();
        }
        // Steps inside the first fight are not resumed part-way; a saved FightStep3, for example,
        // restarts from Step2.
        switch (step)
        {
            case TutorialSteps.Step3:
            case TutorialSteps.Step4:
            case TutorialSteps.FightStep2:
            case TutorialSteps.FightStep3:
            case TutorialSteps.FightStep4:
            case TutorialSteps.FightStep5:
            case TutorialSteps.FightStep10:
            case TutorialSteps.FightStep11:
            case TutorialSteps.DelayStep1:
            case TutorialSteps.DelayStep2:
            case TutorialSteps.DelayStep3:
            case TutorialSteps.ActivateStep:
                step = TutorialSteps.Step2;
                break;
        }

        // The later delay and fight steps are dropped instead: loading at any of them ends the
        // tutorial.
        switch (step)
        {
            case TutorialSteps.DelayStep4:
            case TutorialSteps.DelayStep5:
            case TutorialSteps.DelayStep6:
            case TutorialSteps.FightStep7:
            case TutorialSteps.FightStep8:
            case TutorialSteps.FightStep9:
                step = TutorialSteps.NoTutorial;
                break;
        }

        // Step1 runs only in Hangar, and the fight entry steps only in BattleField.
        // SetTutorialStep below saves the result, so a saved Step1 loaded in BattleField becomes a
        // stored NoTutorial.
        if (step == TutorialSteps.Step1 && Application.loadedLevelName != "Hangar")
            step = TutorialSteps.NoTutorial;

        if ((step == TutorialSteps.FightStep1 || step == TutorialSteps.FightStep6 || step == TutorialSteps.FightStep12 ||
            step == TutorialSteps.FightStep13) && Application.loadedLevelName != "BattleField")
            step = TutorialSteps.NoTutorial;

        // _currentStep already equals step, so the SetTutorialStep call below runs OnExit and then
        // OnEnter on this same state.
        _currentStep = step;
        _states[TutorialSteps.NoTutorial] = new NoTutorialState();
        _states[TutorialSteps.Step1] = new Step1TutorialState();
        _states[TutorialSteps.Step2] = new Step2TutorialState();
        _states[TutorialSteps.Step3] = new Step3TutorialState();
        _states[TutorialSteps.Step4] = new Step4TutorialState();
        _states[TutorialSteps.Step5] = new Step5TutorialState();
        _states[TutorialSteps.Step6] = new Step6TutorialState();
        _states[TutorialSteps.Step7] = new Step7TutorialState();
        _states[TutorialSteps.Step8] = new Step8TutorialState();
        _states[TutorialSteps.FightStep1] = new FightStep1TutorialState();
        _states[TutorialSteps.FightStep2] = new FightStep2TutorialState();
        _states[TutorialSteps.FightStep3] = new FightStep3TutorialState();
        _states[TutorialSteps.FightStep4] = new FightStep4TutorialState();
        _states[TutorialSteps.FightStep5] = new FightStep5TutorialState();
        _states[TutorialSteps.FightStep6] = new FightStep6TutorialState();
        _states[TutorialSteps.FightStep7] = new FightStep7TutorialState();
        _states[TutorialSteps.FightStep8] = new FightStep8TutorialState();
        _states[TutorialSteps.FightStep9] = new FightStep9TutorialState();
        _states[TutorialSteps.FightStep10] = new FightStep10TutorialState();
        _states[TutorialSteps.FightStep11] = new FightStep11TutorialState();
        _states[TutorialSteps.FightStep12] = new FightStep12TutorialState();
        _states[TutorialSteps.FightStep13] = new FightStep13TutorialState();
        _states[TutorialSteps.DelayStep1] = new DelayStep1TutorialState();
        _states[TutorialSteps.DelayStep2] = new DelayStep2TutorialState();
        _states[TutorialSteps.DelayStep3] = new DelayStep3TutorialState();
        _states[TutorialSteps.DelayStep4] = new DelayStep4TutorialState();
        _states[TutorialSteps.DelayStep5] = new DelayStep5TutorialState();
        _states[TutorialSteps.DelayStep6] = new DelayStep6TutorialState();
        _states[TutorialSteps.ActivateStep] = new ActivateTutorialState();
		
        // Init runs only here, once, for the step being resumed, and before its OnEnter; states
        // reached later through SetState never get Init.
        if (step != TutorialSteps.Step1 && step != TutorialSteps.NoTutorial)
        {
            _states[_currentStep].Init();
        }

        SetTutorialStep(step);
        AddEventHandlers();
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void Update()
    {
        GetState().Update();
    }

    public TutorialSteps GetTutorialStep()
    {
        // A missing key reads as Step1, so a fresh install starts from the beginning, subject to
        // the checks in Start.
        int playerStep = PlayerPrefs.GetInt("TutorialStep", (int) TutorialSteps.Step1);
        return (TutorialSteps) playerStep;
    }

    /// <summary>
    /// The order is to save the step, switch state (old OnExit, new OnEnter), then broadcast
    /// "tutorialStep", so listeners hear of the step after the new state has been entered.
    /// </summary>
    public void SetTutorialStep(TutorialSteps step)
    {
        PlayerPrefs.SetInt("TutorialStep", (int) step);
        SetState(step);
        EventDispatcher.Instance.Dispatch("tutorialStep", new TutorialStepEventArgs(step));
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("tutorialSetStep", OnTutorialSetStep);
        EventDispatcher.Instance.AddEventHandler("tutorialNextStep", OnTutorialNextStep);
        EventDispatcher.Instance.AddEventHandler("tutorialSkip", OnTutorialSkip);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("tutorialSetStep", OnTutorialSetStep);
        EventDispatcher.Instance.RemoveEventHandler("tutorialNextStep", OnTutorialNextStep);
        EventDispatcher.Instance.RemoveEventHandler("tutorialSkip", OnTutorialSkip);
    }

    public TutorialState GetState()
    {
        // Throws if _currentStep has no entry in the table, such as a saved value that none of the
        // steps above map to.
        return _states[_currentStep];
    }

    void SetState(TutorialSteps step)
    {
        // The old state's OnExit runs before the new state's OnEnter, so a state can drop its
        // event handlers before the next one subscribes to the same events.
        _states[_currentStep].OnExit();
        _currentStep = step;
        _states[_currentStep].OnEnter();
    }

    void OnTutorialSetStep(EventArgs args)
    {
        // Expects a TutorialStepEventArgs; the step is taken as given, without any of Start's
        // scene checks.
        var step = (args as TutorialStepEventArgs).Step;
        SetTutorialStep(step);
    }

    void OnTutorialNextStep(EventArgs args)
    {
        NextStep();
    }

    void OnTutorialSkip(EventArgs args)
    {
        SkipTutorial();
    }

    void NextStep()
    {
        // The successor comes from the current state; in DelayStep1, for example, this yields
        // FightStep3.
        TutorialSteps step = GetState().NextStep();
        SetTutorialStep(step);
    }

    void SkipTutorial()
    {
        var player = PlayerIONetwork.Instance.Player;
        // Saving completion to the player record makes a later Start turn a saved Step1 into
        // NoTutorial, even after the prefs are cleared.
        player.TutorialTrain[TrainHandler.TutorialCompleted] = true;
        player.SaveToDb();
        SetTutorialStep(TutorialSteps.NoTutorial);
        AssetBundleManager.LoadScenes("Hangar");
        GoogleAnalytics.SendEvent("Tutorial", "Skip", string.Empty, 0);
    }
}
