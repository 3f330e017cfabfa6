/*
 * Names which hangar popup a show or hide event targets.
 */
using UnityEngine;
using System;

public class PopupEventArgs : EventArgs
{
    public HangarPopups Popup;

    public PopupEventArgs(HangarPopups popup)
    {
        Popup = popup;
    }
}
