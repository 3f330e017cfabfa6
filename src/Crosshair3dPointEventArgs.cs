/*
 * Pairs a world point with a flag saying whether a crosshair point was found.
 */
using System;
using UnityEngine;

public class Crosshair3dPointEventArgs : EventArgs
{
    public Vector3 Point;
    public bool Found;

    public Crosshair3dPointEventArgs(Vector3 point, bool found)
    {
        Point = point;
        Found = found;
    }
}
