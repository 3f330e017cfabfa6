/*
 * When "mechActivated" arrives, hides the activation panel, reports the "Battle UI" view and
 * starts the battle. During the tutorial's activate step it only advances the tutorial. Otherwise
 * it enables tilt input and switches the shooting range to the Battle state.
 */
using System;
using UnityEngine;

public class ShowActivateButton : MonoBehaviour, IEventListener {
    public UIPanelNG Panel;

    public Tutorial Tutorial;

    #region MonoBehaviours

    private void Start() {
        AddEventHandlers();
    }

    private void OnDestroy() {
        RemoveEventHandlers();
    }

    #endregion
    #region IEventListener implementation

    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler("mechActivated", OnMechActivated);
    }

    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler("mechActivated", OnMechActivated);
    }

    #endregion
    private void OnMechActivated(EventArgs args) {
        ShowActivate();
    }

    private void ShowActivate() {
		Panel.gameObject.SetActive(false);
        GoogleAnalytics.SendView ("Battle UI");
        BeginBattle();
    }

    private void BeginBattle() {
        // The tutorial branch leaves the accelerometer flag unchanged here.
        if (Tutorial.GetTutorialStep() == TutorialSteps.ActivateStep) {
            EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
        } else {
            InputFilter.ActiveAccelerometer = true;
            EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs { NewState = MovementState.Battle });
        }
    }
}
