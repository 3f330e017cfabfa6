/*
 * Start and end points of one cannon trace line, sent with ShowCannonTrace.
 */
using System;
using UnityEngine;

public class CannonTraceArgs: EventArgs
{
    public Vector3 Center;
    public Vector3 EndPoint;

    public CannonTraceArgs(Vector3 center, Vector3 endPoint)
    {
        Center = center;
        EndPoint = endPoint;
    }
}
