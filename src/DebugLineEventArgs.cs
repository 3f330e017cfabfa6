/*
 * Start, end and colour of a debug line; the two-point constructor defaults the colour to yellow.
 */
using System;
using UnityEngine;

public class DebugLineEventArgs : EventArgs
{
    public Vector3 Start;
    public Vector3 End;
    public Color LineColor;

    public DebugLineEventArgs(Vector3 start, Vector3 end, Color color)
    {
        Start = start;
        End = end;
        LineColor = color;
    }

    public DebugLineEventArgs(Vector3 start, Vector3 end)
        : this(start, end, Color.yellow)
    {
        
    }

}
