/*
 * Moves a player through waypoints in array order and loops back to the first after the last,
 * steering the motor straight at the current one each frame. WayPoints must be assigned, and
 * startIndex must be valid, before Update runs.
 */
using UnityEngine;

public class SequanceMovement : IMovement
{

	public float EpsilonDistance = 2f;
	private readonly MovementMotor _motor;
	public GameObject[] WayPoints;
	public GameObject TargetPoint
    {
		get
        {
			return WayPoints[_targetWayPointIndex];
        }
    }

	private int _targetWayPointIndex;


	public SequanceMovement(BattlePlayer player, int startIndex)
	{
		Player = player;
		_targetWayPointIndex = startIndex;
		_motor = player.GetComponent<MovementMotor>() ?? player.GetComponentInChildren<MovementMotor>();
	}

	public BattlePlayer Player { get; private set; }


	public void Update()
	{
		// Coming within EpsilonDistance (2) counts as arrival. With 3 waypoints, index 2 then
		// advances to 0.
		if (Vector3.Distance(TargetPoint.transform.position, Player.Robot.transform.position) < EpsilonDistance)
		{
			NextPoint();
		}
		
		// Player-to-target vector with its height removed. Its length shrinks as the player
		// approaches.
		_motor.MovementDirection = -(Player.Robot.transform.position - TargetPoint.transform.position);
		_motor.MovementDirection = new Vector3(_motor.MovementDirection.x, 0f, _motor.MovementDirection.z);
	}

	void NextPoint()
	{
		_targetWayPointIndex++;
		if (_targetWayPointIndex >= WayPoints.Length)
		{
			_targetWayPointIndex = 0;
		}
	}
}
