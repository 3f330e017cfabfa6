/*
 * Carries no data, so only the dispatch itself matters.
 */
using System;

public class OptionsClickedEventArgs : EventArgs
{
}
