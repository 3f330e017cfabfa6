/*
 * Draws cannon traces: while alive it listens for ShowCannonTrace. For each event it instantiates
 * CannonTraceLineRenderer at the start point and stretches its LineRenderer from Center to
 * EndPoint in white.
 */
using System;
using UnityEngine;

public class CannonTraceEmitter: MonoBehaviour, IEventListener
{

    public GameObject CannonTracePrefab;
    public GameObject CannonTraceLineRenderer;

    public void Start()
    {
        AddEventHandlers();
    }

    public void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("ShowCannonTrace", OnCannonTrace);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("ShowCannonTrace", OnCannonTrace);
    }

    public void OnCannonTrace(EventArgs args)
    {
        CannonTraceArgs e = args as CannonTraceArgs;

        // The instantiated object must carry a LineRenderer, and args must be CannonTraceArgs.
        LineRenderer line = (Instantiate(CannonTraceLineRenderer, e.Center,Quaternion.identity) as GameObject).GetComponent<LineRenderer>();

        line.SetPosition(0, e.Center);
        line.SetPosition(1, e.EndPoint);
        line.SetColors(Color.white, Color.white);


    }
}
