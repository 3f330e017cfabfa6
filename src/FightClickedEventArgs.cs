/*
 * Carries no data, so listeners react to the dispatch alone.
 */
using System;

public class FightClickedEventArgs : EventArgs
{
}
