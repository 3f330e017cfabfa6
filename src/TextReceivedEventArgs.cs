/*
 * Event arguments carrying a single text string, set by the constructor.
 */
using System;

public class TextReceivedEventArgs : EventArgs
{
    public string Text;

    public TextReceivedEventArgs(string text)
    {
        Text = text;
    }
}
