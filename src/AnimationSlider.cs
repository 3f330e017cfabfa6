/*
 * Runs the slide-to-activate screen. While it is enabled, it dims the background, loops a hint
 * animation and hides the listed objects. As the slider moves, it mirrors the value to both
 * progress bars, moves the light to the thumb and fades the dimming. Passing 0.9 dispatches
 * "mechActivated", which this same object handles by destroying the hint sprite and showing the
 * progress bars.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnimationSlider : MonoBehaviour, IEventListener {
    public GameObject AnimationSprite;
    public UISliderNG Slider;
    public UISliderNG LeftProgressBar;
    public UISliderNG RightProgressBar;
    public GameObject SpriteLight;
    public GameObject Thumb;
    public UISprite BackgroundColor;
    public List<GameObject> InVisibleObject;
    private bool released = true;


    #region IEventListener implementation

    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler("mechActivated", OnMechActivated);
    }

    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler("mechActivated", OnMechActivated);
    }
    #endregion

    void OnThumbClicked() {
        released = false;
        Debug.Log("released: " + released);
    }


    void OnThumbReleased() {
        released = true;
        Debug.Log("released: " + released);
    }



    void Start() {
        AddEventHandlers();
    }

    void OnDestroy() {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Turns accelerometer input off while the screen is up. The tween moves the hint 1.4 units up
    /// along its own axes every 2.5 seconds and restarts each loop.
    /// </summary>
    void OnEnable() {
        InputFilter.ActiveAccelerometer = false;
        BackgroundColor.color = new Color(0, 0, 0, 0.2f);
        iTween.MoveBy(AnimationSprite,
            iTween.Hash("y", 1.4f, "easeType", "linear", "loopType", "loop", "delay", .1f, "time", 2.5f, "space", Space.Self));
        foreach (var obj in InVisibleObject) {
            obj.SetActive(false);
        }
    }

    void OnSliderChange() {
        RightProgressBar.sliderValue = Slider.sliderValue;
        LeftProgressBar.sliderValue = Slider.sliderValue;
        SpriteLight.transform.localPosition = Thumb.transform.localPosition;
        // Alpha shrinks as the slider rises: a value of 0 gives 0.5, 0.6 gives 0.2 and 1 gives 0.
        BackgroundColor.color = new Color(0, 0, 0, (1 - Slider.sliderValue) / 2);

        // Fires on every change above 0.9, not once, so listeners can receive it several times.
        if (Slider.sliderValue > .9f) {
            EventDispatcher.Instance.Dispatch("mechActivated", EventArgs.Empty);
        }
    }

    void Update() {
        if (released) {

        }
    }

    void OnMechActivated(EventArgs args) {
        // Destroyed Unity objects compare equal to null, so after the first call this guard skips
        // the rest.
        if (AnimationSprite != null && AnimationSprite.activeSelf) {
            AnimationSprite.SetActive(false);
            Destroy(AnimationSprite);
            LeftProgressBar.gameObject.SetActive(true);
            RightProgressBar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the objects hidden in OnEnable.
    /// </summary>
    void OnDisable() {
        foreach (var obj in InVisibleObject) {
            obj.SetActive(true);
        }
    }
}
