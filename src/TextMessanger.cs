/*
 * Shows the two most recent texts from the textReceived event. Each new text goes into the second
 * label and the previous one moves into the first, so Labels must hold at least two entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextMessanger : MonoBehaviour, IEventListener 
{
    public List<UILabel> Labels;

    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("textReceived", OnTextReceived);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("textReceived", OnTextReceived);
    }

    private void OnTextReceived(EventArgs args)
    {
        TextReceivedEventArgs evArgs = args as TextReceivedEventArgs;
        // The old text is copied up before the second label is overwritten.
        Labels[0].text = Labels[1].text;
        Labels[1].text = evArgs.Text;
    }
}
