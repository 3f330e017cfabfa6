/*
 * Switches UI panels behind a fade: on "switchPanelThroughDarkness" while idle it records the
 * target panel name and raises Panel.alpha from 0 to 1 over half of animationTime. At full opacity
 * it dispatches "switchPanel" with that name, restarts the timer and fades back to 0 over the
 * other half. Requests arriving while a fade runs are ignored.
 */
using System;
using UnityEngine;

public class Darkness : MonoBehaviour, IEventListener
{
    public UIPanelNG Panel;
    private Darkness.DarkState state;
    private string switchPanelTo = string.Empty;
    private float animationTime = 0.8f;
    private float animationStart;
    private float alpha;

    private void Start()
    {
        this.AddEventHandlers();
    }

    private void OnDestroy()
    {
        this.RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("switchPanelThroughDarkness", new Action<EventArgs>(this.OnSwitchPanel));
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("switchPanelThroughDarkness", new Action<EventArgs>(this.OnSwitchPanel));
    }

    private void OnSwitchPanel(EventArgs args)
    {
        // Only an idle instance accepts a request, so the first pending panel name wins.
        if (this.state != Darkness.DarkState.Default)
        {
            return;
        }
        // args must be SwitchPanelEventArgs; another type casts to null and throws here.
        this.switchPanelTo = (args as SwitchPanelEventArgs).PanelName;
        this.state = Darkness.DarkState.Hiding;
        this.animationStart = Time.time;
    }

    private void Update()
    {
        Darkness.DarkState state = this.state;
        if (state == Darkness.DarkState.Default)
        {
            // nothing
        }
        else if (state != Darkness.DarkState.Hiding)
        {
            if (state == Darkness.DarkState.Showing)
            {
                float fromStart = Time.time - this.animationStart;
                if (fromStart < this.animationTime / 2f)
                {
                    this.alpha = 1f - 2f * fromStart / this.animationTime;
                    this.Panel.alpha = this.alpha;
                }
                else
                {
                    this.Panel.alpha = (this.alpha = 0f);
                    this.state = Darkness.DarkState.Default;
                }
            }
        }
        else
        {
            float fromStart = Time.time - this.animationStart;
            if (fromStart < this.animationTime / 2f)
            {
                // With animationTime 0.8, 0.2 seconds in gives alpha 0.5; at 0.4 seconds the panel
                // is opaque.
                this.alpha = 2f * fromStart / this.animationTime;
                this.Panel.alpha = this.alpha;
            }
            else
            {
                this.Panel.alpha = (this.alpha = 1f);
                EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(this.switchPanelTo));
                this.state = Darkness.DarkState.Showing;
                // The timer restarts so the fade-out is measured from the moment the switch was
                // dispatched.
                this.animationStart = Time.time;
            }
        }
    }

    private enum DarkState
    {
        Default,
        Hiding,
        Showing
    }
}
