using System;

/// <summary>
/// Names the weapon slot (0 left, 1 right) that is locked down or released.
/// </summary>
public class BattleLockDownEventArgs : EventArgs
{
    public int Slot;

    public BattleLockDownEventArgs(int slot)
    {
        Slot = slot;
    }
}
