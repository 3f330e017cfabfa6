using System;

/// <summary>
/// Carries a bool value.
/// </summary>
public class BoolEventArgs : EventArgs
{
    public bool Value;

    public BoolEventArgs(bool value)
    {
        Value = value;
    }
}
