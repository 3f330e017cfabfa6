using System;
using Assets.Scripts.Layout;

/// <summary>
/// Player name.
/// </summary>
public class PlayerName : UnityEngine.MonoBehaviour, IEventListener
{
    /// <summary>
    /// Refers to the user name.
    /// </summary>
    public UILabel UserName;

    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        AddEventHandlers();
        // Shows the stored name once at start; after that only userNameChanged updates it.
        UserName.text = PlayerIONetwork.Instance.Player.UserName;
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
        EventDispatcher.Instance.AddEventHandler("userNameChanged", OnUserNameChanged);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("userNameChanged", OnUserNameChanged);
    }

    public void OnUserNameChanged(EventArgs args)
    {
        // The event must carry UserNameChangedEventArgs; other args give a null reference here.
        string newName = (args as UserNameChangedEventArgs).UserName;
        UserName.text = newName;
    }
}
