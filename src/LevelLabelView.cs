using System;
using UnityEngine;

/// <summary>
///  This class displays the level of the user.
/// </summary>
public class LevelLabelView : MonoBehaviour, IEventListener
{
    /// <summary> Gets the UILabel contained within the children.</summary>
    private UILabel _label;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Start()
    {
        // The label is fetched before the handler can fire, as SetLevel writes to it.
        _label = GetComponent<UILabel>();
        AddEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarSetLevelAndExperienceValue", SetLevel);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarSetLevelAndExperienceValue", SetLevel);
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Removes the handler so the dispatcher does not call into a destroyed label.
        RemoveEventHandlers();
    }

    /// <summary>
    /// Set the level.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetLevel(EventArgs args)
    {
        SetLevelAndExperienceValueEventArgs data = args as SetLevelAndExperienceValueEventArgs;
        int level = data.Level;

        // Shows the level with a trailing dash, for example level 12 shows "Lvl: 12-".
        _label.text = string.Format("Lvl: {0}-", level);
    }
}
