/*
 * Event args carrying a lasting power-up for the player side.
 */
using System;

public class SetPlayerActivePowerUpEventARgs : EventArgs
{
    public ILastingPowerUp LastingPowerUp;
}
