/*
 * Switches to the panel named in ShowPanel, "MainPanel" by default, on every "doubleClick" event;
 * it listens only while enabled, registering in OnEnable and removing in OnDisable.
 */
using System;
using UnityEngine;

public class DoubleClickHangar : MonoBehaviour, IEventListener
{
    public string ShowPanel = "MainPanel";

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
        EventDispatcher.Instance.AddEventHandler("doubleClick", new Action<EventArgs>(this.OnDoubleClick));
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("doubleClick", new Action<EventArgs>(this.OnDoubleClick));
    }

    private void OnDoubleClick(EventArgs args)
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(this.ShowPanel));
    }
}
