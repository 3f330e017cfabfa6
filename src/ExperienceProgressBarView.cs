using System;
using UnityEngine;

/// <summary>
/// This class draws the experience progress bar.
/// </summary>
public class ExperienceProgressBarView : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Progressive bar model.
    /// </summary>
    private UISliderNG _progressBar;

    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        // The slider must be set before the handler is added, as SetExperience writes to it.
        _progressBar = GetComponent<UISliderNG>();
        AddEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarSetLevelAndExperienceValue", SetExperience);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarSetLevelAndExperienceValue", SetExperience);
    }

    /// <summary>
    /// Set the experience value.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetExperience(EventArgs args)
    {
        // ExperienceValue goes straight into the slider, so it is expected to be a fraction from 0
        // to 1.
        SetLevelAndExperienceValueEventArgs data = args as SetLevelAndExperienceValueEventArgs;
        float experiencValue = data.ExperienceValue;

        _progressBar.sliderValue = experiencValue;
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Unhooks from the global dispatcher so events do not reach a destroyed object.
        RemoveEventHandlers();
    }
}
