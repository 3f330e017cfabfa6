using System;

/// <summary>
/// Names the battle search item that was centred.
/// </summary>
public class BattleSearchItemEventArgs : EventArgs
{
    public BattleSearchItem Item;

    public BattleSearchItemEventArgs(BattleSearchItem item)
    {
        Item = item;
    }
}
