/*
 * Weapon slot for the show and hide restore button events.
 */
using System;

public class RestoreButtonEventArgs : EventArgs
{

    int _slot;

    public RestoreButtonEventArgs( int slot)
    {
        _slot = slot;
    }

    public int GetSlot()
    {
        return _slot;
    }


}
