/*
 * Carries the text a clicked pack row wants shown as its description.
 */
using System;

public class ShortDescriptionEventArgs : EventArgs
{
    public string Description;

    public ShortDescriptionEventArgs(string description)
    {
        Description = description;
    }
}
