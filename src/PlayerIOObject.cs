/*
 * Unity component that keeps running across scene loads and forwards each FixedUpdate to the
 * PlayerIONetwork singleton. On pause or quit it ends the Flurry session and schedules the
 * player's local notifications, and on start or resume it cancels them. Once AddEventHandlers has
 * run, a "destroyEvent" removes the component.
 */
using UnityEngine;
using System;


public class PlayerIOObject : MonoBehaviour, IEventListener
{
    public delegate void OnAccessTokenDelegate();

    public PlayerIONetwork Instance;

    public OnAccessTokenDelegate OnAccessToken;

    void Start()
    {
        this.Instance = PlayerIONetwork.Instance;

        LocalNotifications.CancellAllNotifications();
    }
    void OnDestroy()
    {
        this.Instance.OnDestroy();
    }

    void Awake()
    {
        // Keeps this object, and with it the network pump, alive when scenes change.
        DontDestroyOnLoad(this);

    }
    
    void FixedUpdate()
    {
        if (this.Instance != null)
        {
            this.Instance.FixedUpdate();
        }
    }

    public void OnApplicationQuit()
    {
        Debug.Log("Quit from PlayerIOObject");
        PlayerIONetwork.Instance.EndFlurryAnalytics();
        PlayerIONetwork.Instance.Player.SetLocalNotifications();
    }

    public void OnApplicationPause(bool pause)
    {
        Debug.Log("Pause from PlayerIOObject");

        PlayerIONetwork.Instance.EndFlurryAnalytics();
        if (pause)
            PlayerIONetwork.Instance.Player.SetLocalNotifications();
        else
            LocalNotifications.CancellAllNotifications();
    }
    
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("destroyEvent", OnDestroyEvent);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("destroyEvent", OnDestroyEvent);        
    }

    private void OnDestroyEvent(EventArgs args)
    {
        DestroyImmediate(this);
    }
}
