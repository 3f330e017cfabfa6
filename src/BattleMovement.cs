/*
 * Drives an AI player around a ring of waypoints. It reverses direction at random intervals, or to
 * keep the enemy on a chosen side when the enemy comes close. Each Update moves to the next
 * waypoint on arrival and steers the motor straight at the current one. WayPoints must be
 * assigned, and startIndex must lie inside it, before Update runs.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class BattleMovement : IMovement
{
	public float EpsilonDistance = 2f;
	public float MinDistance = 0f;
	private readonly MovementMotor _motor;
	public GameObject[] WayPoints;
	public GameObject TargetPoint
    {
		get
        {
			return WayPoints[_targetWayPointIndex];
        }
    }

	private const int Possibility = 4;
	
	private int _targetWayPointIndex;
	private float _timeUntilNextChange = 2f;
	private float _timeNotChangingDirection = 0f;
	private bool _clockWise = true;

	public BattleMovement(BattlePlayer player, BattlePlayer enemy, int startIndex)
	{
		Player = player;
		Enemy = enemy;
		_targetWayPointIndex = startIndex;
		_motor = player.GetComponent<MovementMotor>() ?? player.GetComponentInChildren<MovementMotor>();
	}
	
	public BattlePlayer Player { get; private set; }
	public BattlePlayer Enemy { get; private set; }

	public void Update()
	{
		if (Player == null || Enemy == null)
		{
			return;
		}
		
		_timeNotChangingDirection += Time.deltaTime;

		// Once the delay has passed, a reversal happens with a chance of one in Possibility each
		// frame: Range(0, 4) returns 0 to 3, so that is one frame in four.
		if (_timeNotChangingDirection >= _timeUntilNextChange && UnityEngine.Random.Range(0, Possibility) == 0)
		{
			ChangeDirection();
		}
        
		if (Vector3.Distance(TargetPoint.transform.position, Player.Robot.transform.position) < EpsilonDistance)
		{
			NextPoint();
		}

		// This only takes effect once MinDistance is above zero, since a distance is never
		// negative.
		if (Vector3.Distance(Player.Robot.Transform.position, Enemy.Robot.Transform.position) < MinDistance)
		{
			// The neighbouring indexes wrap around: with 5 waypoints and index 0, next is 1 and
			// previous is (0-1+5)%5 = 4.
			int nextChange = (_targetWayPointIndex + 1) % WayPoints.Length;
			int prevChange = (_targetWayPointIndex - 1 + WayPoints.Length) % WayPoints.Length;
			var distNext = Vector3.Distance(Enemy.Robot.Transform.position, WayPoints[nextChange].transform.position);
			var distPrev = Vector3.Distance(Enemy.Robot.Transform.position, WayPoints[prevChange].transform.position);

			// True when the enemy is nearer the previous waypoint, so clockwise travel heads away
			// from it. The direction flips whenever the current one disagrees.
			bool correctSide = distNext > distPrev;

			if (_clockWise != correctSide)
			{
				ChangeDirection();
			}
		}

		// Points from the player to the waypoint and is then flattened to the XZ plane. Its length
		// is the remaining distance, not 1.
		_motor.MovementDirection = -(Player.Robot.transform.position - TargetPoint.transform.position);
		_motor.MovementDirection = new Vector3(_motor.MovementDirection.x, 0f, _motor.MovementDirection.z);
	}

	private void ChangeDirection()
	{
		// The int overload is used, so the next delay is a whole number from 5 to 14 seconds.
		_timeUntilNextChange = UnityEngine.Random.Range(5, 15);
		_timeNotChangingDirection = 0f;
		_clockWise = !_clockWise;
		// Also steps at once to the neighbour in the new direction, so the reversal applies in
		// this frame.
		NextPoint();
	}

	void NextPoint()
	{
		// Wraps the index past either end of the array.
		_targetWayPointIndex +=  _clockWise ? 1 : -1;
		if (_targetWayPointIndex >= WayPoints.Length)
		{
			_targetWayPointIndex = 0;
		}
		else if (_targetWayPointIndex < 0)
		{
			_targetWayPointIndex = WayPoints.Length - 1;
		}
	}
}
