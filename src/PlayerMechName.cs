using System;
using Assets.Scripts.Layout;

/// <summary>
/// Information about the mech's name
/// </summary>
public class PlayerMechName : UnityEngine.MonoBehaviour, IEventListener
{
    /// <summary>
    /// Refers to the mechname.
    /// </summary>
    public UILabel MechName;
    
    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        AddEventHandlers();
        // The name is read from the player once on start; afterwards only the two events change
        // it.
        MechName.text = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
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
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("mechNameChanged", OnMechChanged);
        EventDispatcher.Instance.RemoveEventHandler("robotChosenToEquip", OnRobotChosen);
    }

    /// <summary>
    /// Event when the mech name changed.
    /// </summary>
    /// <param name="args"></param>
    public void OnMechChanged(System.EventArgs args)
    {
        // The name is read from the player, so the event args may be empty.
        string newName = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
        MechName.text = newName;
    }

    /// <summary>
    /// Event when the mech was changed.
    /// </summary>
    /// <param name="args"></param>
    public void OnRobotChosen(System.EventArgs args)
    {
        // Equipping a robot changes the current mech, so the name is read again.
        string newName = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Name;
        MechName.text = newName;
    }
}
