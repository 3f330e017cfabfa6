/*
 * Builds the splash screen's objects, logs each connecting step, then steps up to 600 frames,
 * printing each change of the status text and replying once to the first version request. It exits
 * with 0 when the Hangar level loads, or 1 if it never does.
 */
using System;
using System.Linq;
using PlayerIOClient;
using UnityEngine;

// The start: plays the Unity engine's part for the game's first (splash) scene and the server's
// version reply, then runs frames until the game has loaded the Hangar.
public static class Program
{
	public static int Main(string[] args)
	{
		var splash = new GameObject("SplashScreen");
		// The object stays inactive while its fields are filled, so its activation below finds
		// them set.
		splash.SetActive(false);
		var screen = splash.AddComponent<SplashScreen>();
		screen.StatusText = new GameObject("StatusText").AddComponent<UILabel>();
		screen.ClearMemoryButton = new GameObject("ClearMemoryButton");
		screen.Logo = new GameObject("Logo").AddComponent<UISprite>();
		splash.SetActive(true);

		EventDispatcher.Instance.AddEventHandler("connectingEvent",
			e => Console.WriteLine("[connecting] " + ((ConnectingEventArgs)e).EventType));

		string status = null;
		string level = Application.loadedLevelName;
		bool answered = false;
		// 600 frames of 0.02 seconds each come to 12 seconds of game time.
		for (int frame = 0; frame < 600; frame++)
		{
			EngineLoop.Frame(0.02f);
			if (screen && screen.StatusText && screen.StatusText.text != status)
			{
				status = screen.StatusText.text;
				Console.WriteLine("[status] " + status);
			}
			var serviceRoom = Connection.All.LastOrDefault(c => c.RoomType == "LobbyRoom");
			// The answered flag keeps this to a single reply even if the request is sent again.
			if (!answered && serviceRoom != null && serviceRoom.Sent.Any(m => m.Type == "pl_ask_version"))
			{
				Console.WriteLine("[server] version reply");
				serviceRoom.Receive(Message.Create("pl_ask_version", true));
				answered = true;
			}
			if (Application.loadedLevelName != level)
			{
				level = Application.loadedLevelName;
				Console.WriteLine("[level] " + level);
				if (level == "Hangar")
				{
					Console.WriteLine("[server] sent: " + string.Join(", ", serviceRoom.Sent.Select(m => m.Type)));
					return 0;
				}
			}
		}
		Console.WriteLine("[host] Hangar not reached");
		// Exit code 1 means no Hangar load within the 600 frames.
		return 1;
	}
}
