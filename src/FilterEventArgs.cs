/*
 * Carries the FilterMessageItem that was clicked as the payload of the filterOnClick event, so
 * handlers can read which filter tab was chosen.
 */
using System;

// ----------------------------------------------------------
// FilterEventArgs class
// ----------------------------------------------------------

public class FilterEventArgs : EventArgs
{
    // Filter Item
    public FilterMessageItem Item;

    // Constructor 
    public FilterEventArgs(FilterMessageItem item)
    {
        Item = item;
    }
}
