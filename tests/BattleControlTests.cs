/*
 * Three xunit tests drive battle controls through the World helpers: they sign in or reset, build
 * objects, step frames and then read what the components did. AddPlayer builds a battle player
 * with the robot tree these tests need. The first test uses it for a local player and a remote
 * enemy, and the second for a local player alone. Input reaches the game through EventDispatcher
 * events, Input.acceleration and InputFilter.Calibrate. Results are read from the motors, the
 * aiming camera's field of view and counts of dispatched events.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Waypoints and movement, aiming from the input filter, the hangar camera.</summary>
public class BattleControlTests
{
	[Fact]
	public void WaypointsRingTheFieldAndTheMovementStateDrivesTheRobots()
	{
		var self = World.SignIn();
		var field = World.Add<BattleField>("BattleField");
		field.enabled = false;
		field.Player = AddPlayer("Player", self.ConnectUserId, p => new DirectControlBehavior(p));
		field.Enemy = AddPlayer("Enemy", "enemy", p => new RemoteControlBehavior(p));
		field.Player.Robot.transform.position = new Vector3(0, 0, -10);
		field.Enemy.Robot.transform.position = new Vector3(0, 0, 10);
		var waypoints = new GameObject("Waypoints");
		// The holder stays inactive while the initialization component's fields are filled, so
		// that when it is switched on below, the component wakes with Radius, prefab, AI and field
		// already set.
		waypoints.SetActive(false);
		var init = waypoints.AddComponent<BattlefieldWaypointsInitialization>();
		init.Radius = new GameObject("Radius").transform;
		init.Radius.localScale = new Vector3(4, 1, 4);
		init.WayPointPrefab = World.Prefab("WayPoint").transform;
		// The count below looks waypoints up by this tag, so the prefab carries it.
		init.WayPointPrefab.gameObject.tag = "WayPoint";
		init.AI = World.Add<AI>("AI");
		init.BattleField = field;
		waypoints.SetActive(true);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("WayPoint").Length);
		Assert.True(init.RoundMovemeentWaypoints[4].transform.position == new Vector3(0, 0, -20));

		// The battle starts with the robots standing; the battle state walks them round the ring.
		EventDispatcher.Instance.Dispatch("gameStarted", new GameStartedEventArgs { Player = field.Player, Enemy = field.Enemy });
		// The motors are found from the players because AddPlayer puts each robot, and the motor
		// on it, beneath its player's object.
		var motor = field.Player.GetComponentInChildren<MechMovementMotor>();
		var enemyMotor = field.Enemy.GetComponentInChildren<MechMovementMotor>();
		// Two frames after gameStarted, with no movement state sent yet, the player's motor is
		// still expected to stand.
		World.Frames(2);
		Assert.Equal(Vector3.zero, motor.MovementDirection);
		EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs { NewState = MovementState.Battle });
		World.Frames(1);
		// The expected directions match the offsets to the ring: from (0, 0, -10) the waypoint at
		// (0, 0, -20) lies (0, 0, -10) away, and the enemy at (0, 0, 10) gets the mirror (0, 0,
		// 10).
		Assert.True(motor.MovementDirection == new Vector3(0, 0, -10));
		Assert.True(enemyMotor.MovementDirection == new Vector3(0, 0, 10));
		// One unit short of that waypoint, the player's expected direction swings sideways, with
		// its x part below -10.
		field.Player.Robot.transform.position = new Vector3(0, 0, -19);
		World.Frames(1);
		Assert.True(motor.MovementDirection.x < -10f);

		// The args carry NewState's default value, a state other than Battle, and both motors are
		// expected to stop within two frames.
		EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
		World.Frames(2);
		Assert.Equal(Vector3.zero, motor.MovementDirection);
		Assert.Equal(Vector3.zero, enemyMotor.MovementDirection);
	}

	[Fact]
	public void TiltAimsTheHeadAndZoomNarrowsTheView()
	{
		var self = World.SignIn();
		var player = AddPlayer("Player", self.ConnectUserId, p => new DirectControlBehavior(p));
		// The aiming component sits on the robot under the player; AddPlayer gives one only to a
		// player with DirectControlBehavior.
		var aiming = player.GetComponentInChildren<PlayerAiming>();
		World.Add<InputFilter>("InputFilter");
		World.Add<InitializeInputFilter>("InitializeInputFilter");
		// With x and y both -0.5, the facing is expected to be negative in x and y after thirty
		// frames; facing.ToString() is the assert's message if it fails.
		Input.acceleration = new Vector3(-0.5f, -0.5f, -0.866f);
		World.Frames(30);
		var facing = aiming.Motor.FacingDirection;
		Assert.True(facing.x < -0.3f && facing.y < -0.2f, facing.ToString());

		// Calibrating takes the present tilt as level.
		InputFilter.Calibrate();
		World.Frames(30);
		// After calibrating, the same tilt counts as level, so within thirty frames the vertical
		// facing is expected within 0.05 of zero.
		Assert.InRange(aiming.Motor.FacingDirection.y, -0.05f, 0.05f);

		// Zoom ends only when every start has had its stop.
		EventDispatcher.Instance.Dispatch("startZoom", EventArgs.Empty);
		EventDispatcher.Instance.Dispatch("startZoom", EventArgs.Empty);
		// Twenty-five frames of 0.1 each (2.5 in all) give the field of view time to reach its
		// zoomed end.
		World.Frames(25, 0.1f);
		Assert.Equal(PlayerAiming.ZoomedFieldOfView, aiming.MainCamera.fieldOfView);
		Assert.Equal(1f, PlayerAiming.ZoomPercent);
		EventDispatcher.Instance.Dispatch("stopZoom", EventArgs.Empty);
		// Checked right after the first stop, with no frame in between.
		Assert.True(aiming.Zoom);
		EventDispatcher.Instance.Dispatch("stopZoom", EventArgs.Empty);
		World.Frames(25, 0.1f);
		Assert.Equal(PlayerAiming.NormalFieldOfView, aiming.MainCamera.fieldOfView);
	}

	[Fact]
	public void HangarCameraSpinsWhenIdleThenAsksForTheSlideShowAndFullScreen()
	{
		World.Reset();
		var center = new GameObject("CameraCenter").transform;
		var camera = World.Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		// The camera hangs under CameraCenter, so turning the center, whose local rotation is
		// checked below, swings the camera round it.
		camera.transform.parent = center;
		var control = World.Add<CameraControl>("CameraControl");
		control.CameraCenter = center;
		int slideShows = 0, fullScreens = 0;
		EventDispatcher.Instance.AddEventHandler("showOffPanelStartSlideShow", e => slideShows++);
		// Each event is only counted, so the asserts read how many times CameraControl asked.
		EventDispatcher.Instance.AddEventHandler("timeToFullscreen", e => fullScreens++);

		// After 145 frames of 0.1 (14.5 in all) the camera is expected at (0, 0, -4) from the
		// center, the center turned and no slide show asked for yet; ten more frames (15.5 in all)
		// bring the first request.
		World.Frames(145, 0.1f);
		Assert.Equal(new Vector3(0, 0, -4), camera.transform.localPosition);
		Assert.NotEqual(0f, center.localRotation.eulerAngles.y);
		Assert.Equal(0, slideShows);
		World.Frames(10, 0.1f);
		Assert.True(slideShows > 0);
		Assert.Equal(0, fullScreens);

		EventDispatcher.Instance.Dispatch("disturbPeace", EventArgs.Empty);
		// The counter is zeroed after the disturbance, so the next check sees no slide show 14.5
		// after it, and by 30.5 the full-screen request has come at least once.
		slideShows = 0;
		World.Frames(145, 0.1f);
		Assert.Equal(0, slideShows);
		World.Frames(160, 0.1f);
		Assert.True(fullScreens > 0);
	}

	/// <summary>A battle player as InitBattleState makes it, with the robot the player prefab gives
	/// (head, weapon connectors, motor; for the local player the camera and aiming).</summary>
	internal static BattlePlayer AddPlayer(string name, string id, Func<BattlePlayer, IBehavior> behavior)
	{
		var player = World.Add<BattlePlayer>(name);
		player.PlayerID = id;
		// The behaviour factory gets the player after PlayerID is set, so a behaviour built from
		// it can already read the id.
		player.Behavior = behavior(player);
		var robot = new GameObject("Robot");
		// The robot hangs under the player, which is how GetComponentInChildren on the player
		// reaches the motor and the aiming below.
		robot.transform.parent = player.transform;
		robot.AddComponent<Rigidbody>();
		player.Robot = robot.AddComponent<Robot>();
		player.Robot.Transform = robot.transform;
		player.Robot.Head = new GameObject("mech_head").transform;
		player.Robot.Head.parent = robot.transform;
		foreach (var side in new[] { "Left", "Right" })
		{
			var connector = new GameObject(side + "WeaponConnector").transform;
			// Each side gets a connector under the head and a placeholder weapon under that
			// connector.
			connector.parent = player.Robot.Head;
			new GameObject(side + "Weapon").transform.parent = connector;
		}
		var motor = robot.AddComponent<MechMovementMotor>();
		motor.Head = player.Robot.Head;
		// Only a directly controlled player gets a camera and aiming; a remote one has neither.
		if (player.Behavior is DirectControlBehavior)
		{
			var camera = World.Add<Camera>("Camera");
			// Tagged MainCamera so Camera.main finds it: the stub's Camera.main returns the first
			// enabled camera on an object with that tag.
			camera.tag = "MainCamera";
			camera.transform.parent = player.Robot.Head;
			var aiming = robot.AddComponent<PlayerAiming>();
			aiming.MainCamera = camera;
			aiming.MechTransform = robot.transform;
			aiming.Motor = motor;
		}
		return player;
	}
}
