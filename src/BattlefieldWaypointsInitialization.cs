/*
 * Lays out Segments waypoints evenly on a circle around the Radius transform at Awake. It then
 * rebuilds the AI's movements for both robots whenever "gameStarted" or "changeShootingRangeState"
 * is dispatched. ConfigureMovement is the shared path: it clears the AI, stops both rigidbodies,
 * resets their local rotations and motor vectors, then adds a NoMovement or a BattleMovement for
 * each side depending on the state it gets. OnGameStarted first adds a BattleMovement pair for the
 * event's players, then calls ConfigureMovement, which clears the AI again before adding movements
 * from the new args' NewState. The handlers registered in Awake are removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattlefieldWaypointsInitialization : MonoBehaviour
{
    public Transform Radius;
    public Transform WayPointPrefab;
    /// <summary>
    /// The default is pi/4, or 45 degrees; with a radius of 10 this gives a minimum distance of
    /// about 7.65.
    /// </summary>
    public float MinAngleBetweenPlayers = (float)Math.PI / 4f;
    public AI AI;
    public BattleField BattleField;
    /// <summary>
    /// Number of waypoints placed around the circle; half of it is passed to the player's
    /// BattleMovement.
    /// </summary>
    public int Segments = 8;

    [HideInInspector]
    public GameObject[] RoundMovemeentWaypoints;

    void Awake()
    {
        EventDispatcher.Instance.AddEventHandler("gameStarted", OnGameStarted);
        EventDispatcher.Instance.AddEventHandler("changeShootingRangeState", ConfigureMovement);
        Initizalize();
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("changeShootingRangeState", ConfigureMovement);
        EventDispatcher.Instance.RemoveEventHandler("gameStarted", OnGameStarted);
    }

    private void OnGameStarted(EventArgs obj)
    {

        // The circle radius is 10 times half the Radius transform's x scale, so a scale of 2 gives
        // 10.
        float radius = 10 * Radius.localScale.x / 2f;

        // If the args are not GameStartedEventArgs, this is null and the next line throws.
        var eventArgs = obj as GameStartedEventArgs;

        // The player gets Segments / 2 (4 with the default 8) as its third argument and the enemy
        // gets 0; both read the waypoints by tag when the event fires, not from
        // RoundMovemeentWaypoints.
        var m = new BattleMovement(eventArgs.Player, eventArgs.Enemy, Segments / 2)
        {
            WayPoints = GameObject.FindGameObjectsWithTag("WayPoint"),
            MinDistance = MinDistanceBetweenPlayers(MinAngleBetweenPlayers, radius)
        };

        AI.AddMovement(m);

        m = new BattleMovement(eventArgs.Enemy, eventArgs.Player, 0)
        {
            WayPoints = GameObject.FindGameObjectsWithTag("WayPoint"),
            MinDistance = MinDistanceBetweenPlayers(MinAngleBetweenPlayers, radius)
        };

        AI.AddMovement(m);

        // ConfigureMovement starts with AI.Clear, so the two movements added above are removed and
        // replaced by whatever the fresh args' NewState selects.
        this.ConfigureMovement(new MovementStateChangeEventArgs());
    }

    private void ConfigureMovement(EventArgs obj)
    {
        // An argument of any other type makes args null, and the next line throws.
        MovementStateChangeEventArgs args = obj as MovementStateChangeEventArgs;
        MovementState state = args.NewState;
        // Clearing first means each call leaves only the two movements added below rather than
        // piling them up.
        this.AI.Clear();
        // Zeroing velocities and local rotations keeps leftover motion from the previous movement
        // out of the new one.
        Rigidbody playerRigidbody = this.BattleField.Player.Robot.rigidbody;
        this.BattleField.Player.Robot.rigidbody.angularVelocity = (Vector3.zero);
        playerRigidbody.velocity = (Vector3.zero);
        Rigidbody enemyRigidbody = this.BattleField.Enemy.Robot.rigidbody;
        this.BattleField.Enemy.Robot.rigidbody.angularVelocity = (Vector3.zero);
        enemyRigidbody.velocity = (Vector3.zero);
        this.BattleField.Player.Robot.transform.localRotation = Quaternion.identity;
        this.BattleField.Enemy.Robot.transform.localRotation = Quaternion.identity;
        // The motor is looked up on the player object and then in its children; if none is found,
        // the vector reset is skipped.
        MovementMotor component = this.BattleField.Player.GetComponent<MovementMotor>() ??
                                            this.BattleField.Player.GetComponentInChildren<MovementMotor>();
        if (component != null)
        {
            // With zero vectors, MechMovementMotor targets no turn and leaves the head as it is
            // until the new movement sets them.
            component.FacingDirection = Vector3.zero;
            component.MovementDirection = Vector3.zero;
            component.MovementTarget = Vector3.zero;
        }
        component = this.BattleField.Enemy.GetComponent<MovementMotor>() ??
                    this.BattleField.Enemy.GetComponentInChildren<MovementMotor>();
        if (component != null)
        {
            component.FacingDirection = Vector3.zero;
            component.MovementDirection = Vector3.zero;
            component.MovementTarget = Vector3.zero;
        }
        switch (state)
        {
            case MovementState.Static:
                {
                    NoMovement playerMovement = new NoMovement(this.BattleField.Player);
                    this.AI.AddMovement(playerMovement);
                    NoMovement enemyMovement = new NoMovement(this.BattleField.Enemy);
                    this.AI.AddMovement(enemyMovement);
                    break;
                }
            case MovementState.Battle:
                {

                    float radius =10 * Radius.localScale.x / 2f;

                    var m = new BattleMovement(this.BattleField.Player, this.BattleField.Enemy, Segments / 2)
                    {
                        WayPoints = GameObject.FindGameObjectsWithTag("WayPoint"),
                        MinDistance = MinDistanceBetweenPlayers(MinAngleBetweenPlayers, radius)
                    };

                    AI.AddMovement(m);

                    m = new BattleMovement(this.BattleField.Enemy, this.BattleField.Player, 0)
                    {
                        WayPoints = GameObject.FindGameObjectsWithTag("WayPoint"),
                        MinDistance = MinDistanceBetweenPlayers(MinAngleBetweenPlayers, radius)
                    };

                    AI.AddMovement(m);
                    
                    break;
                }
            default:
                // Any state other than Static or Battle is rejected.
                throw new ArgumentOutOfRangeException("state");
        }
    }

    private void Initizalize()
    {
 
        Debug.Log("Waypoints created");
        float radius = 10 * Radius.localScale.x/2f;
        var pos = Radius.transform.position;
        float r;
        float theta = Mathf.PI*2/Segments;
        List<GameObject> wayPointsList = new List<GameObject>();
		for (int i = 0; i < Segments; i++)
		{
            r = i * theta;
		    // Angle r runs from +z toward +x: i = 0 lands at centre + (0, 0, radius) and, with 8
		    // segments, i = 2 at centre + (radius, 0, 0); every point shares the centre's height.
		    Vector3 p = new Vector3(pos.x+radius * Mathf.Sin(r), pos.y, pos.z + radius * Mathf.Cos(r));
            wayPointsList.Add(((Transform)Instantiate(WayPointPrefab, p, Quaternion.identity)).gameObject);
		}

        RoundMovemeentWaypoints = wayPointsList.ToArray();
    }

    private float MinDistanceBetweenPlayers(float angle, float radius)
    {
        // This is the chord of the circle for the given central angle: 2 * 10 * sin(pi/8) ≈ 7.65
        // for radius 10 and angle pi/4.
        return 2 * radius * (float)Math.Sin(angle / 2);
    }
}
