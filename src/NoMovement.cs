/*
 * Implements IMovement with an empty Update, so this strategy never sets a direction on the
 * player's motor.
 */
using UnityEngine;

public class NoMovement : IMovement
{
	private readonly MovementMotor _motor;

	public NoMovement(BattlePlayer player)
	{
		Player = player;
		_motor = player.GetComponent<MovementMotor>() ?? player.GetComponentInChildren<MovementMotor>();
	}

	public BattlePlayer Player { get; private set; }
	
	public void Update()
	{}
}
