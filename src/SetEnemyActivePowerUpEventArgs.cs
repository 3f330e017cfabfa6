/*
 * Event args carrying a lasting power-up for the enemy side.
 */
using System;

public class SetEnemyActivePowerUpEventArgs : EventArgs
{
    public ILastingPowerUp LastingPowerUp;
}
