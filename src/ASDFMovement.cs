/*
 * Turns W, A, S and D key state into a movement vector on the player's MovementMotor each frame,
 * measured relative to the direction the motor faces.
 */
using UnityEngine;

public class ASDFMovement : IMovement
{
	private readonly MovementMotor _motor;
	
	public ASDFMovement(BattlePlayer player)
	{
        Player = player;
		_motor = player.GetComponent<MovementMotor>() ?? player.GetComponentInChildren<MovementMotor>();
	}

	public BattlePlayer Player { get; private set; }
	
	public void Update()
	{
		// Keys are checked in the order W, S, A, D, so only the first held key counts. With none
		// held, the previous direction stays set.
		if (Input.GetKey(KeyCode.W))
		{
			_motor.MovementDirection = _motor.FacingDirection * 1000f;
		}
		else if (Input.GetKey(KeyCode.S))
		{
			_motor.MovementDirection = -_motor.FacingDirection * 1000f;
		}
		else if (Input.GetKey(KeyCode.A))
		{
			// Turns the facing a quarter turn in the XZ plane: a facing of (0,0,1) gives (-1,0,0),
			// which is to the left. D below gives the opposite vector.
			_motor.MovementDirection = new Vector3(-_motor.FacingDirection.z, 0f, _motor.FacingDirection.x) * 1000f;
		}
		else if (Input.GetKey(KeyCode.D))
		{
			_motor.MovementDirection = new Vector3(_motor.FacingDirection.z, 0f, -_motor.FacingDirection.x) * 1000f;
		}
	}
}
