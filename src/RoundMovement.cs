/*
 * Wanders an AI player between waypoints picked at random from those near the player, away from
 * the enemy and, where possible, ahead of the player. Update picks a new target when there is none
 * or the current one is reached, then steers the motor toward it. SetWaypoints replaces the set
 * and picks a target immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class RoundMovement: IMovement
{
	public const float RangeOfView = 60f;

	public float EpsilonDistance = 2f;
	public float MinDistanceToEnemy = 8f;
	public float SearchDistance = 4f;
    
	private readonly BattlePlayer _enemy;
	private readonly MovementMotor _motor;
	public GameObject[] WayPoints;
	public GameObject TargetWayPoint;

	public RoundMovement(BattlePlayer player, BattlePlayer enemyPlayer)
	{
		Player = player;
		_enemy = enemyPlayer;
		_motor = player.GetComponent<MovementMotor>() ?? player.GetComponentInChildren<MovementMotor>();
		Debug.Log("Motor:" +  _motor);
	}

	public BattlePlayer Player { get; private set; }
	
	public void Update()
	{
		// With no target, this frame is spent choosing one, and the motor is only steered from the
		// next frame on.
		if (TargetWayPoint == null)
		{
			TargetWayPoint = NextPoint();
			return;
		}
		
		if (Vector3.Distance(TargetWayPoint.transform.position, Player.Robot.transform.position) < EpsilonDistance)
		{
			TargetWayPoint = NextPoint();
		}

		// Points from the player to the target on the XZ plane, with a length equal to the
		// remaining distance.
		_motor.MovementDirection = -(Player.Robot.transform.position - TargetWayPoint.transform.position);
		_motor.MovementDirection = new Vector3(_motor.MovementDirection.x, 0f, _motor.MovementDirection.z);
	}

	public void SetWaypoints(GameObject[] newWaypoints)
	{
		WayPoints = newWaypoints;
		TargetWayPoint = NextPoint();
	}

    GameObject NextPoint()
	{
		if (WayPoints == null || WayPoints.Length == 0)
		{
			return null;
		}

		var possibleTargets = new List<GameObject>();
		
		foreach (var point in WayPoints)
		{
			float distanceToPlayer = Vector3.Distance(point.transform.position, Player.Robot.transform.position);
			float distanceToEnemy = float.MaxValue;
			
			// Measured from the enemy BattlePlayer's own transform, not its Robot.
			distanceToEnemy = Vector3.Distance(point.transform.position, _enemy.transform.position);
			
			// A candidate must lie between EpsilonDistance and SearchDistance from the player (2
			// to 4 by default) and farther than MinDistanceToEnemy (8) from the enemy.
			if (distanceToPlayer < SearchDistance && distanceToPlayer > EpsilonDistance && distanceToEnemy > MinDistanceToEnemy)
			{
				possibleTargets.Add(point);
			}
		}

		// Keeps candidates whose angle from the player's forward direction, around the vertical
		// axis, is smaller in magnitude than RangeOfView (60).
		List<GameObject> inRange = possibleTargets.Where(point => Mathf.Abs(MechMovementMotor.AngleAroundAxis(Player.Robot.transform.forward,
                                                                          point.transform.position - Player.Robot.transform.position,
	                                                                      Vector3.up)) < RangeOfView).ToList();
		
		if (inRange.Count > 0)
		{
			TargetWayPoint = inRange[Random.Range(0, inRange.Count)];
		}
        else
        {
			// Falls back to any candidate, or else to any waypoint, so a non-empty array always
			// yields a target.
			TargetWayPoint = possibleTargets.Count > 0
					? possibleTargets[Random.Range(0, possibleTargets.Count)]
					: WayPoints[Random.Range(0, WayPoints.Length)];
        }
		
		// The choice is also stored in TargetWayPoint before it is returned.
		return TargetWayPoint;
	}

}
