/*
 * While enabled, answers every "drag" event by dispatching "switchPanel" with ShowPanel,
 * "ShowOffPanel" by default; handlers are added in OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine;

public class GoToPanelOnDrag : MonoBehaviour, IEventListener
{
    public string ShowPanel = "ShowOffPanel";

    private void OnEnable()
    {
        this.AddEventHandlers();
    }

    private void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("drag", new Action<EventArgs>(this.OnDrag));
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("drag", new Action<EventArgs>(this.OnDrag));
    }

    private void OnDrag(EventArgs args)
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(this.ShowPanel));
    }
}
