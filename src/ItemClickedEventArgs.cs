/*
 * Event arguments carrying one clicked item of any type.
 */
using System;

public class ItemClickedEventArgs<T> : EventArgs
{
    public T Item;

    public ItemClickedEventArgs(T item)
    {
        Item = item;
    }
}
