/*
 * Listens for the crosshair3dpoint event and writes the distance from the main camera to the
 * reported point into a label. It clears the label when no point was found. Handlers are added in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using System;

public class RangeFinder : MonoBehaviour, IEventListener 
{
    public UILabel DistanceLabel;

    private bool _crossFound;
    private Vector3 _cross3dPosition;
    private float _distance;

    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("crosshair3dpoint", OnCrossFound);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("crosshair3dpoint", OnCrossFound);
    }

    private void OnCrossFound(EventArgs args)
    {
        Crosshair3dPointEventArgs evArgs = args as Crosshair3dPointEventArgs;
        _crossFound = evArgs.Found;
        _cross3dPosition = evArgs.Point;
        // The distance is computed even when Found is false, but it is shown only when Found is
        // true.
        _distance = Vector3.Distance(Camera.mainCamera.transform.position, _cross3dPosition);

        if (_crossFound)
        {
            // The distance is scaled by ten and truncated: 12.37 shows as "123m".
            DistanceLabel.text = ((int)(_distance * 10)).ToString() + "m";
        }
        else
        {
            DistanceLabel.text = string.Empty;
        }
    }
}
