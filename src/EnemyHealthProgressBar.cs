/*
 * Shows enemy health with two sliders. On each EnemyHealthChanged event the front bar jumps to the
 * new value, while the white bar behind it creeps down until it meets that value. Subscription in
 * Awake is paired with removal in OnDestroy.
 */
using UnityEngine;

public class EnemyHealthProgressBar : MonoBehaviour {

    public UISliderNG ProgressBarWhite;
    public UISliderNG ProgressBar;
    public float TargetPercent = 1.0f;
    void OnDestroy() {
        EventDispatcher.Instance.RemoveEventHandler(EventID.EnemyHealthChanged, OnHealthChanged);
    }

    void OnHealthChanged(System.EventArgs eventArgs) {
        HealthChangedEventArgs args = eventArgs as HealthChangedEventArgs;
        TargetPercent = args.NewHealth;
        ProgressBar.sliderValue = TargetPercent;
    }

    void Awake() {
        ProgressBar.sliderValue = ProgressBarWhite.sliderValue = 1;
        EventDispatcher.Instance.AddEventHandler(EventID.EnemyHealthChanged, OnHealthChanged);
    }

    void Update() {
        HealthToProgressBarValueSmooth(TargetPercent, ProgressBarWhite);
    }

    void HealthToProgressBarValueSmooth(float targetPercent, UISliderNG progressBar) {
        if (progressBar == null) {
            return;
        }

        if (targetPercent >= progressBar.sliderValue) {
            return;
        }        

        // The step is per frame, not per second, so a drop from 1.0 to 0.5 takes 500 frames. The
        // white bar never rises here.
        progressBar.sliderValue -= 0.001f;        
    }

}
