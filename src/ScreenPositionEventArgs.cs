/*
 * Event arguments carrying a Vector2 position converted to a Vector3, whose z is zero.
 */
using System;
using UnityEngine;

public class ScreenPositionEventArgs : EventArgs
{
    public Vector3 Position;
    public ScreenPositionEventArgs(Vector2 position)
    {
        Position = (Vector3)position;
    }
}
