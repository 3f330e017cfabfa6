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
