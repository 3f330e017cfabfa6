/*
 * Xunit tests of the start-up flow: each test begins with World.Reset or World.SignIn, builds the
 * screens it needs as components, advances engine frames, and then checks the service room's join
 * data and sent messages, the stored PlayerPrefs and the loaded level. Failures are forced through
 * the PlayerIO stubs' shared state, such as QuickConnect's known users and Multiplayer's refused
 * rooms. "connectingEvent" dispatches are caught with Record, which must be called before the
 * frames that raise them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewDeviceSignsInAndReachesTheHangar()
	{
		World.Reset();
		var screen = World.BuildSplash();
		World.Frames(3);

		// A device sign-in joins with authType "0" and the device's unique id in the join data.
		var room = World.ServiceRoom;
		Assert.Equal("$service-room$", room.RoomId);
		Assert.Equal("0", room.JoinData["authType"]);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, room.JoinData["deviceid"]);
		Assert.NotNull(PlayerIONetwork.Instance.Player);
		// Single also fails if the version is asked for twice.
		var ask = room.Sent.Single(m => m.Type == "pl_ask_version");
		Assert.Equal(MessagesID.ProtocolVersion, ask.GetUInt(0));
		Assert.NotEqual("", screen.StatusText.text);
		// Each sign-in step shows a random tip; the last one is among them.
		var tips = Enumerable.Range(0, 100).Select(i =>
		{
			EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.LoadingPlayerInfo));
			return screen.StatusText.text;
		});
		// The Select is lazy, so each dispatch runs only as Assert.Contains walks the sequence;
		// the test fails only if none of the 100 tips matches.
		Assert.Contains("Updating assassination contracts", tips);

		// The room answering the version check with true lets the start go on to the Hangar, after
		// which a friend-request check is sent.
		room.Receive(Message.Create("pl_ask_version", true));
		World.Frames(2);
		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.Contains(room.Sent, m => m.Type == new CheckFriendRequestsMessage().Type);
	}

	[Fact]
	public void WrongEmailPasswordGoesToWelcomeWithDeviceIdAuth()
	{
		World.Reset();
		// QuickConnect knows this account with a different password, so the stored email sign-in
		// is refused.
		PlayerIO.QuickConnect.Users["pilot@mail.com"] = "secret1";
		PlayerPrefs.SetInt("authType", (int)TypeOfAuthentication.Email);
		PlayerPrefs.SetString("email", "pilot@mail.com");
		PlayerPrefs.SetString("email-password", "wrong99");
		// Record runs before BuildSplash so that the failure raised during the frames is caught.
		var failed = Record(ConnectingEventType.ConnectionFailed);
		World.BuildSplash();
		World.Frames(2);

		Assert.Equal("Welcome", Application.loadedLevelName);
		Assert.Equal((int)TypeOfAuthentication.DeviceId, PlayerPrefs.GetInt("authType", -1));
		Assert.Single(failed);
		Assert.Null(World.ServiceRoom);
	}

	[Fact]
	public void FailedServiceRoomJoinDispatchesConnectionFailed()
	{
		World.Reset();
		// The stub refuses this room id, so the join fails before any player exists.
		Multiplayer.Refused.Add("$service-room$");
		var failed = Record(ConnectingEventType.ConnectionFailed);
		World.BuildSplash();
		World.Frames(2);

		Assert.Single(failed);
		Assert.Null(World.ServiceRoom);
		Assert.Null(PlayerIONetwork.Instance.Player);
		Assert.Equal("Disconnected", Application.loadedLevelName);
	}

	[Fact]
	public void EmailSignInIsStoredAndUsedByTheNextStart()
	{
		World.SignIn();
		var deviceRoom = World.ServiceRoom;
		var login = EmailLogin("pilot@mail.com", "secret1");
		// Signed in by device, an email login stores the new auth type and credentials,
		// disconnects the device room without replacing it, and loads FirstScene to start over.
		login.OnLoginClicked();

		Assert.Equal((int)TypeOfAuthentication.Email, PlayerPrefs.GetInt("authType"));
		Assert.Equal("pilot@mail.com", PlayerPrefs.GetString("email"));
		Assert.Equal("secret1", PlayerPrefs.GetString("email-password"));
		Assert.False(deviceRoom.Connected);
		Assert.Same(deviceRoom, World.ServiceRoom);
		Assert.Equal("FirstScene", Application.loadedLevelName);

		World.Restart();
		// The account is now known to QuickConnect with the password that was entered.
		Assert.Equal("secret1", PlayerIO.QuickConnect.Users["pilot@mail.com"]);
		// On the next start the join carries authType "3" for the stored email sign-in, where the
		// device sign-in carried "0".
		Assert.Equal("3", World.ServiceRoom.JoinData["authType"]);
		World.ServiceRoom.Receive(Message.Create("pl_ask_version", true));
		World.Frames(2);
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("pilot.mail.com", "secret1", "Email is invalid")]
	[InlineData("pilot@mail.com", "12345", "Password must be at least 6 characters long")]
	public void BadEmailOrPasswordIsRefusedWithTheValidatorsMessage(string email, string password, string message)
	{
		World.SignIn();
		var login = EmailLogin(email, password);
		// The validator's message is read from Console.Out, so the console is swapped for a
		// StringWriter and put back in finally even when the click throws, leaving later tests
		// with the real console.
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try { login.OnLoginClicked(); }
		finally { Console.SetOut(console); }

		Assert.Contains(message, log.ToString());
		// A refused login changes nothing: device auth stays, no email is stored, the room stays
		// connected and the Hangar stays loaded.
		Assert.Equal((int)TypeOfAuthentication.DeviceId, PlayerPrefs.GetInt("authType"));
		Assert.False(PlayerPrefs.HasKey("email"));
		Assert.True(World.ServiceRoom.Connected);
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void FacebookSignInIsRefusedAndHandled()
	{
		World.SignIn();
		var social = SocialGroup();
		// After one frame the group shows logged out, since no Facebook sign-in is stored yet.
		World.Frames(1);
		Assert.True(social.LoggedOutGroup.activeSelf);
		Assert.False(social.LoggedWithFacebookGroup.activeSelf);

		social.FacebookLogin();
		Assert.Equal((int)TypeOfAuthentication.FacebookLink, PlayerPrefs.GetInt("authType"));
		Assert.Equal("FirstScene", Application.loadedLevelName);
		World.Frames(1);
		// The room count taken before the new start shows that the refused Facebook sign-in opens
		// no connection.
		var rooms = Connection.All.Count;
		var failed = Record(ConnectingEventType.ConnectionFailed);
		World.BuildSplash();
		World.Frames(3);

		Assert.Single(failed);
		Assert.Equal(rooms, Connection.All.Count);
		Assert.Equal("Disconnected", Application.loadedLevelName);
		Assert.Equal("", PlayerPrefs.GetString("fb-accesstoken"));
	}

	[Fact]
	public void LogOutResetsAuthType()
	{
		World.SignIn();
		PlayerPrefs.SetInt("authType", (int)TypeOfAuthentication.Email);
		PlayerPrefs.SetString("email", "pilot@mail.com");
		PlayerPrefs.SetString("email-password", "secret1");
		PlayerPrefs.SetString("fb-accesstoken", "token-1");
		var social = SocialGroup();
		World.Frames(1);
		// Logging out removes every stored credential key and sets device auth again without
		// leaving the Hangar.
		social.LogOut();

		Assert.Equal((int)TypeOfAuthentication.DeviceId, PlayerPrefs.GetInt("authType", -1));
		Assert.False(PlayerPrefs.HasKey("email"));
		Assert.False(PlayerPrefs.HasKey("email-password"));
		Assert.False(PlayerPrefs.HasKey("fb-accesstoken"));
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void PingEveryFiveSecondsAndPongAnswers()
	{
		World.SignIn();
		var room = World.ServiceRoom;
		// 49 steps of 0.1 add up to 4.9, short of the five seconds in the test's name, so nothing
		// is sent yet; two more steps reach 5.1 and one ping goes out.
		World.Frames(49, 0.1f);
		Assert.Equal(0, Pings(room));
		World.Frames(2, 0.1f);
		Assert.Equal(1, Pings(room));

		// Each Pong answers the latest ping, so the next 51 steps send one more, and i is the
		// running total.
		for (int i = 2; i <= 4; i++)
		{
			room.Receive(Message.Create(MessagesID.Pong));
			World.Frames(51, 0.1f);
			Assert.Equal(i, Pings(room));
		}
		Assert.True(room.Connected);
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutPongTheRetriesRunOutAndTheGameDisconnects()
	{
		World.SignIn();
		var room = World.ServiceRoom;
		// 5 × 51 steps send five unanswered pings while the room stays connected; the next 51
		// steps end the connection, keep the same room object and load Disconnected.
		World.Frames(5 * 51, 0.1f);
		Assert.Equal(5, Pings(room));
		Assert.True(room.Connected);
		Assert.Equal("Hangar", Application.loadedLevelName);

		World.Frames(51, 0.1f);
		Assert.False(room.Connected);
		Assert.Same(room, World.ServiceRoom);
		Assert.Equal("Disconnected", Application.loadedLevelName);
	}

	[Fact]
	public void ARefusedRejoinOfTheDroppedServiceRoomWaitsTheBackOff()
	{
		World.SignIn();
		// A fixed seed makes the random back-off, and so the timing below, the same on every run.
		UnityEngine.Random.seed = 1;
		var room = World.ServiceRoom;
		var failed = Record(ConnectingEventType.ConnectionFailed);
		Multiplayer.Refused.Add("$service-room$");
		// With the rejoin refused, one ConnectionFailed comes at once.
		room.Disconnect();
		Assert.Single(failed);
		// After 3 steps of a second the old room is still current; by 7 the new room has joined
		// with no second failure.
		World.Frames(30, 0.1f);
		Assert.Same(room, World.ServiceRoom);

		World.Frames(40, 0.1f);
		Assert.NotSame(room, World.ServiceRoom);
		Assert.True(World.ServiceRoom.Connected);
		Assert.Single(failed);
	}

	[Fact]
	public void DisconnectedPopupCountsDownTheBackOffAndReloadsFirstScene()
	{
		World.SignIn();
		UnityEngine.Random.seed = 1;
		var popup = new GameObject("DisconnectedPopup");
		// Built inactive so that the component's start-up runs only once RetryLabel is set;
		// SocialGroup and Battle use the same order.
		popup.SetActive(false);
		var disconnected = popup.AddComponent<DisconnectedPopup>();
		disconnected.RetryLabel = World.Add<UILabel>("RetryLabel");
		popup.SetActive(true);
		World.Frames(1, 1f);
		var first = disconnected.RetryLabel.text;
		// With seed 1 the label ends with a count from 3 to 6 in brackets, and each one-second
		// frame changes it.
		Assert.Matches(@"\((3|4|5|6)\)$", first);
		World.Frames(1, 1f);
		Assert.NotEqual(first, disconnected.RetryLabel.text);
		Assert.Equal("Hangar", Application.loadedLevelName);

		// Once the count runs out FirstScene is loaded, leaving the old service room disconnected.
		World.Frames(6, 1f);
		Assert.Equal("FirstScene", Application.loadedLevelName);
		Assert.False(World.ServiceRoom.Connected);
	}

	/// <summary>
	/// The handler stays registered on the shared dispatcher; the returned list fills as matching
	/// events arrive.
	/// </summary>
	private static List<EventArgs> Record(ConnectingEventType type)
	{
		var seen = new List<EventArgs>();
		EventDispatcher.Instance.AddEventHandler("connectingEvent", a =>
		{
			if (((ConnectingEventArgs)a).EventType == type) seen.Add(a);
		});
		return seen;
	}

	private static int Pings(Connection room)
	{
		return room.Sent.Count(m => m.Type == MessagesID.Ping);
	}

	/// <summary>
	/// Plain UILabels stand in for the form's input fields, holding the entered text.
	/// </summary>
	private static EmailLoginHangar EmailLogin(string email, string password)
	{
		var login = World.Add<EmailLoginHangar>("EmailLogin");
		login.EmailField = World.Add<UILabel>("EmailField");
		login.EmailField.text = email;
		login.PasswordField = World.Add<UILabel>("PasswordField");
		login.PasswordField.text = password;
		return login;
	}

	/// <summary>
	/// FacebookLoggingIn sits beside ProfileSocialGroup, and both start only when the group is
	/// activated after its two child groups are set.
	/// </summary>
	private static ProfileSocialGroup SocialGroup()
	{
		var group = new GameObject("SocialGroup");
		group.SetActive(false);
		var social = group.AddComponent<ProfileSocialGroup>();
		group.AddComponent<FacebookLoggingIn>();
		social.LoggedWithFacebookGroup = new GameObject("LoggedWithFacebook");
		social.LoggedOutGroup = new GameObject("LoggedOut");
		group.SetActive(true);
		return social;
	}
}
