/*
 * Runs a callback behind a fade: on "executeMethodThroughDarkness" it stores the event's method
 * and, if idle, raises Panel.alpha from 0 to 1 over half of _animationTime. Update drives a
 * three-state machine; at full opacity the stored method runs once, then the panel fades back to 0
 * over the second half and returns to Default. A request during the fade-in only replaces the
 * stored method, while one during the fade-out runs at once.
 */
using System;
using UnityEngine;

public class DarkDelegateLight : MonoBehaviour, IEventListener
{
    public UIPanelNG Panel;
    private DarkDelegateLightEventArgs.DarkDelegate _method;
    private DarkDelegateLight.DarkDelegateStates _state;
    private float _animationTime = 2f;
    private float _animationStartedTime;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("executeMethodThroughDarkness", new Action<EventArgs>(this.OnExecute));
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("executeMethodThroughDarkness", new Action<EventArgs>(this.OnExecute));
    }

    /// <summary>
    /// Registered in Start and removed in OnDestroy, so the component keeps listening even while
    /// disabled.
    /// </summary>
    private void Start()
    {
        this.AddEventHandlers();
    }

    private void OnDestroy()
    {
        this.RemoveEventHandlers();
    }

    private void OnExecute(EventArgs args)
    {
        // args must be DarkDelegateLightEventArgs; another type casts to null and the property
        // access throws.
        this._method = (args as DarkDelegateLightEventArgs).Method;
        if (this._state == DarkDelegateLight.DarkDelegateStates.Default)
        {
            this.StartAnimation();
        }
        else
        {
            if (this._state != DarkDelegateLight.DarkDelegateStates.Showing)
            {
                return;
            }
            this._method();
        }
    }

    private void StartAnimation()
    {
        this._state = DarkDelegateLight.DarkDelegateStates.Hiding;
        this._animationStartedTime = Time.time;
    }

    private void Update()
    {
        switch (this._state)
        {
            case DarkDelegateLight.DarkDelegateStates.Default:
                this.Default();
                break;
            case DarkDelegateLight.DarkDelegateStates.Hiding:
                this.Hiding();
                break;
            case DarkDelegateLight.DarkDelegateStates.Showing:
                this.Showing();
                break;
        }
    }

    private void Default()
    {
    }

    private void Hiding()
    {
        float fromStart = Time.time - this._animationStartedTime;
        if (fromStart < this._animationTime / 2f)
        {
            // With _animationTime 2, half a second in gives alpha 0.5; full opacity comes after 1
            // second.
            this.Panel.alpha = fromStart * 2f / this._animationTime;
        }
        else
        {
            this.Panel.alpha = 1f;
            this._method();
            this._state = DarkDelegateLight.DarkDelegateStates.Showing;
        }
    }

    private void Showing()
    {
        // Measured from the original start minus the fade-in half, so 1.5 seconds after start
        // gives alpha 0.5.
        float fromStart = Time.time - this._animationStartedTime - this._animationTime / 2f;
        if (fromStart < this._animationTime / 2f)
        {
            this.Panel.alpha = 1f - fromStart * 2f / this._animationTime;
        }
        else
        {
            this.Panel.alpha = 0f;
            this._state = DarkDelegateLight.DarkDelegateStates.Default;
        }
    }

    private enum DarkDelegateStates
    {
        Default,
        Hiding,
        Showing
    }
}
