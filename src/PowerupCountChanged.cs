/*
 * Event arguments that carry no data beyond the base EventArgs.
 */
using System;

public class PowerUpCountChanged : EventArgs
{
}
