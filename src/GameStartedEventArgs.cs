/*
 * Carries the two BattlePlayer sides sent with the "gameStarted" event.
 */
using System;

internal class GameStartedEventArgs : EventArgs
{
    public BattlePlayer Player;
    public BattlePlayer Enemy;
}
