using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PlayerIOClient;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' one helper: resets the engine, the stand-ins and the game's singletons, drives
/// frames, finds the rooms the game joined and builds the splash scene as the scene would.
/// </summary>
public static class World
{
	private static Dictionary<FieldInfo, object> _firstValues;

	public static void Reset()
	{
		EngineLoop.Reset();
		PlayerIO.Reset();
		GoogleIAB.Reset();
		GoogleAnalytics.Hits.Clear();
		FlurryAndroid.Events.Clear();
		LocalNotifications.CancellAllNotifications();
		// The game's statics, singletons among them, go back to the values they had before the first test.
		if (_firstValues == null)
		{
			_firstValues = typeof(PlayerIONetwork).Assembly.GetTypes()
				.Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)
				.ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (var pair in _firstValues)
		{
			pair.Key.SetValue(null, pair.Value);
		}
		UnityEngine.Random.seed = 1;
	}

	public static void Frames(int count, float deltaTime = 0.02f)
	{
		for (int i = 0; i < count; i++)
		{
			EngineLoop.Frame(deltaTime);
		}
	}

	public static Connection Room(string roomType)
	{
		return Connection.All.LastOrDefault(c => c.RoomType == roomType);
	}

	public static Connection ServiceRoom
	{
		get { return Room("LobbyRoom"); }
	}

	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>A blank child object of the parent.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A prefab: kept out of the scene under an inactive holder, as an asset is.</summary>
	public static GameObject Prefab(string name)
	{
		var holder = new GameObject("Prefabs");
		holder.SetActive(false);
		return Child(holder, name);
	}

	/// <summary>Every dispatch of the event, in order.</summary>
	public static List<EventArgs> Record(string eventName)
	{
		var seen = new List<EventArgs>();
		EventDispatcher.Instance.AddEventHandler(eventName, seen.Add);
		return seen;
	}

	/// <summary>The player's stored PlayerObjects entry.</summary>
	public static DatabaseObject Stored(Assets.Scripts.Network.SyncPlayer player)
	{
		return BigDB.Tables["PlayerObjects"][player.ConnectUserId];
	}

	/// <summary>The blank robot models get what the mech art carries: the legs a head locator and an
	/// animation, the body a renderer and the weapon connectors.</summary>
	public static void DressRobots()
	{
		foreach (var mech in ItemsConstructor<MechConstructor, MechContext>.Instance.GetContexts().Values)
		{
			var legs = AssetBundleManager.LoadAsset<GameObject>(mech.Body.LegsPath);
			var body = AssetBundleManager.LoadAsset<GameObject>(mech.Body.MeshPath);
			if (legs.GetComponent<Animation>() == null)
			{
				legs.AddComponent<Animation>();
				Child(legs, "HeadLocator");
			}
			if (body.GetComponent<MeshRenderer>() == null)
			{
				body.AddComponent<MeshRenderer>();
				Child(body, "LeftWeaponConnector");
				Child(body, "RightWeaponConnector");
			}
		}
	}

	/// <summary>The Hangar scene's WindowManager with its robot anchor, on which it builds the player's robot at Start.</summary>
	public static WindowManager BuildHangar()
	{
		DressRobots();
		var go = new GameObject("WindowManager");
		go.SetActive(false);
		var hangar = go.AddComponent<WindowManager>();
		hangar.PlayerRobot = Child(go, "PlayerRobot");
		hangar.FPSCounter = Child(go, "FPSCounter");
		go.SetActive(true);
		return hangar;
	}

	/// <summary>The next start: the level the game asked for loads, then the splash scene runs.</summary>
	public static void Restart()
	{
		Frames(1);
		BuildSplash();
		Frames(3);
	}

	/// <summary>The splash scene: the SplashScreen with the label, button and logo its fields want.</summary>
	public static SplashScreen BuildSplash()
	{
		var splash = new GameObject("SplashScreen");
		splash.SetActive(false);
		var screen = splash.AddComponent<SplashScreen>();
		screen.StatusText = Add<UILabel>("StatusText");
		screen.ClearMemoryButton = new GameObject("ClearMemoryButton");
		screen.Logo = Add<UISprite>("Logo");
		splash.SetActive(true);
		return screen;
	}

	/// <summary>A fresh start signed in with the device id, answered by the server, in the Hangar.</summary>
	public static Assets.Scripts.Network.SyncPlayer SignIn()
	{
		Reset();
		BuildSplash();
		Frames(3);
		ServiceRoom.Receive(Message.Create("pl_ask_version", true));
		Frames(2);
		return PlayerIONetwork.Instance.Player;
	}
}
