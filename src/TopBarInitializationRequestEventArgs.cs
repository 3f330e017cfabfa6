/*
 * Carries no data, so dispatching it is the whole request.
 */
using System;

public class TopBarInitializationRequestEventArgs : EventArgs
{
}
