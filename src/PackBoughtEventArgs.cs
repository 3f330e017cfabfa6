/*
 * Carries the name of a pack that has just been bought.
 */
using System;
using UnityEngine;

public class PackBoughtEventArgs : EventArgs
{
    public string PackName;

    public PackBoughtEventArgs(string packName)
    {
        PackName = packName;
    }
}
