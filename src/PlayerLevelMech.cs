using System;
using Assets.Scripts.Layout;
using UnityEngine;

/// <summary>
/// Information about the mech's level and name
/// </summary>
public class PlayerLevelMech : MonoBehaviour
{
    /// <summary>
    /// Refers to the mechname.
    /// </summary>
    public UILabel MechName;
    /// <summary>
    /// Refers to the level of the mech.
    /// </summary>
    public UILabel Level;
    /// <summary>
    /// Save the level.
    /// </summary>
    private int _level = 0;
    /// <summary>
    /// Save de name od the mech.
    /// </summary>
    private string _nameMech = string.Empty;
    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        AddEventHandlers();
        // Level stays at 0 until the first level event arrives; only the name is read from the
        // player now.
        _nameMech = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
        SetLevelNameMech();
    }
    
    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("mechNameChanged", OnMechChanged);
        EventDispatcher.Instance.AddEventHandler("robotChosenToEquip", OnRobotChosen);
        EventDispatcher.Instance.AddEventHandler("topBarSetLevelAndExperienceValue", SetLevel);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("mechNameChanged", OnMechChanged);
        EventDispatcher.Instance.RemoveEventHandler("robotChosenToEquip", OnRobotChosen);
        EventDispatcher.Instance.RemoveEventHandler("topBarSetLevelAndExperienceValue", SetLevel);
    }

    /// <summary>
    /// Event when the mech name changed.
    /// </summary>
    /// <param name="args"></param>
    public void OnMechChanged(EventArgs args)
    {
        // The name is read from the player's current mech, not from the event args.
        string newName = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
        _nameMech = newName;
        SetLevelNameMech();
    }

    /// <summary>
    /// Event when the mech was changed.
    /// </summary>
    /// <param name="args"></param>
    public void OnRobotChosen(EventArgs args)
    {
        // Same read as OnMechChanged; equipping a robot changes the current mech.
        string newName = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
        _nameMech = newName;
        SetLevelNameMech();
    }

    /// <summary>
    /// Set the level.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetLevel(EventArgs args)
    {
        // Level and experience share one event; only the level is used here.
        SetLevelAndExperienceValueEventArgs data = args as SetLevelAndExperienceValueEventArgs;
        int level = data.Level;
        _level = level;

        SetLevelNameMech();
    }

    /// <summary>
    /// set the level & name of the mech.
    /// </summary>
    private void SetLevelNameMech()
    {
        // The localized prefix is joined with no space, so the spacing has to come from the text
        // itself.
        Level.text = StringLocalization.Instance.Get("Han-TopBar-level") + _level.ToString();
        MechName.text = _nameMech;
    }
}
