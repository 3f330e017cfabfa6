/*
 * Carries the pack row whose details popup should be shown.
 */
using System;

public class ShowPackDetailsEventArgs : EventArgs
{
    public PackItem PackItem;

    public ShowPackDetailsEventArgs(PackItem item)
    {
        PackItem = item;
    }
}
