/*
 * Shows the Target object on a "showEnemyShield" event and hides it on "hideEnemyShield", starting
 * hidden. Handlers are added in Start and removed in OnDestroy, so the subscription lasts as long
 * as the component.
 */
using System;
using UnityEngine;

public class ShieldShowHide : MonoBehaviour
{
    public GameObject Target;

    void Start()
    {
        // Target must be assigned in the scene, and it stays hidden until a show event arrives.
        Target.SetActive(false);
        AddEventHandlers();
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }


    private void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("showEnemyShield", OnShieldShow);
        EventDispatcher.Instance.AddEventHandler("hideEnemyShield", OnShieldHide);
    }


    private void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("showEnemyShield", OnShieldShow);
        EventDispatcher.Instance.RemoveEventHandler("hideEnemyShield", OnShieldHide);
    }
    private void OnShieldShow(EventArgs args)
    {
        Target.SetActive(true);
    }

    private void OnShieldHide(EventArgs args)
    {
        Target.SetActive(false);
    }
}
