/*
 * Event data carrying the parameterless callback that DarkDelegateLight runs at full darkness.
 */
using System;

public class DarkDelegateLightEventArgs : EventArgs
{
    public DarkDelegateLightEventArgs.DarkDelegate Method;

    public DarkDelegateLightEventArgs(DarkDelegateLightEventArgs.DarkDelegate method)
    {
        this.Method = method;
    }

    public delegate void DarkDelegate();
}
