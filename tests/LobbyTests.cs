using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	private static LevelRoom Room
	{
		get { return PlayerIONetwork.Instance.LevelRoom; }
	}

	private static string Me
	{
		get { return PlayerIONetwork.Instance.Player.ConnectUserId; }
	}

	/// <summary>Signed in, the hangar's battle search joined level room "level-1" and got its player list.</summary>
	private static Connection JoinLevelRoom(params object[] playerList)
	{
		World.SignIn();
		Room.SetState("busy");
		Room.SetState("connectingToLevelRoom");
		World.ServiceRoom.Receive(Message.Create("pl_ask_room_id", "level-1"));
		World.Frames(1);
		var level = World.Room("LevelRoom");
		level.Receive(Message.Create("sv_playerlist", playerList));
		World.Frames(1);
		return level;
	}

	/// <summary>The service room's answer to an equipment request.</summary>
	private static void Equipment(string userId, string name)
	{
		World.ServiceRoom.Receive(Message.Create("pl_user_eq_rp", userId, name, "mech1", "black", 0u, 5u, 0, 0, 0u, 0u, 0u, 0u, 0u, 0u));
		World.Frames(1);
	}

	private static void Server(Connection room, string type, params object[] values)
	{
		room.Receive(Message.Create(type, values));
		World.Frames(1);
	}

	/// <summary>Whole seconds of frames, the server answering the pings meanwhile.</summary>
	private static void Seconds(int count)
	{
		for (int i = 0; i < count; i++)
		{
			World.Frames(1, 1f);
			World.ServiceRoom.Receive(Message.Create("pong"));
		}
	}

	private static T Panel<T>(PanelManager manager, string name) where T : Component
	{
		var panel = new GameObject(name);
		panel.SetActive(false);
		panel.transform.parent = manager.transform;
		manager.Panels.Add(panel);
		return panel.AddComponent<T>();
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		return World.Child(parent.gameObject, name).AddComponent<T>();
	}

	/// <summary>The hangar's lobby part: the panel manager with its panels, the pre-match timer and the popups.</summary>
	private static PopupTrigger BuildHangar()
	{
		var root = new GameObject("Panels");
		root.SetActive(false);
		var manager = root.AddComponent<PanelManager>();
		root.AddComponent<PanelManagerEventListener>().PanelManager = manager;
		root.AddComponent<PrematchingTimer>();
		var main = Panel<Transform>(manager, "MainMenuPanel");
		main.gameObject.SetActive(true);
		manager._currentPanel = main.gameObject;
		var pre = Panel<PrematchingPanel>(manager, "PreMatchingPanel");
		pre.ProgressBar = Child<UISliderNG>(pre, "ProgressBar");
		pre.Counter = Child<UILabel>(pre, "Counter");
		pre.PLayerRobotPlaceholder = Child<Transform>(pre, "PlayerRobot");
		pre.EnemyRobotPlaceholder = Child<Transform>(pre, "EnemyRobot");
		pre.EnemyStatus = Child<UILabel>(pre, "EnemyStatus");
		pre.PlayerStatus = Child<UILabel>(pre, "PlayerStatus");
		pre.PlayerNick = Child<UILabel>(pre, "PlayerNick");
		pre.EnemyNick = Child<UILabel>(pre, "EnemyNick");
		pre.EnemyName = Child<UILabel>(pre, "EnemyName");
		pre.EnemyLevel = Child<UILabel>(pre, "EnemyLevel");
		pre.ProfileButton = Child<ProfileButton>(pre, "ProfileButton");
		pre.ProfileImage = Child<ProfileImage>(pre, "ProfileImage");
		var waiting = Panel<WaitingPanel>(manager, "WaitingPanel");
		waiting.Label = Child<UILabel>(waiting, "Label");
		var waitingFriend = Panel<WaitingFriendPanel>(manager, "WaitingFriendPanel");
		waitingFriend.Text = Child<UILabel>(waitingFriend, "Text");
		root.SetActive(true);

		var popups = new GameObject("Popups");
		popups.SetActive(false);
		var trigger = popups.AddComponent<PopupTrigger>();
		trigger.CallToBattlePopup = Child<CallToBattlePopup>(trigger, "CallToBattlePopup");
		trigger.CallToBattlePopup.Name = Child<UILabel>(trigger.CallToBattlePopup, "Name");
		trigger.CallToBattlePopup.Decline = Child<UILabel>(trigger.CallToBattlePopup, "Decline");
		trigger.CallToBattlePopup.gameObject.SetActive(false);
		trigger.DeclineBattlePopup = Child<DeclineBattlePopup>(trigger, "DeclineBattlePopup");
		trigger.DeclineBattlePopup.Name = Child<UILabel>(trigger.DeclineBattlePopup, "Name");
		trigger.DeclineBattlePopup.gameObject.SetActive(false);
		trigger.ConnectionFailedPopup = Hidden("ConnectionFailedPopup");
		trigger.QuickEnergyPopup = Hidden("QuickEnergyPopup");
		trigger.RateUsPopup = Hidden("RateUsPopup");
		trigger.EmptySlotPopup = Hidden("EmptySlotPopup");
		trigger.LanguageChangePopup = Hidden("LanguageChangePopup");
		trigger.PackDetailsPopup = Hidden("PackDetailsPopup");
		trigger.ReplenishPopup = Hidden("ReplenishPopup");
		trigger.LevelUpPopup = Hidden("LevelUpPopup").AddComponent<LevelUpPopup>();
		trigger.ConfirmPopup = Hidden("ConfirmPopup").AddComponent<ConfirmPopup>();
		trigger.DailyBonusPopup = Hidden("DailyBonusPopup").AddComponent<DailyBonusPopup>();
		popups.SetActive(true);
		World.Frames(1);
		return trigger;
	}

	private static GameObject Hidden(string name)
	{
		var popup = new GameObject(name);
		popup.SetActive(false);
		return popup;
	}

	private static string Shown()
	{
		return ((PanelManager)Object.FindObjectsOfType(typeof(PanelManager)).Single())._currentPanel.name;
	}

	[Fact]
	public void LevelRoomInvitationEndsInBattle()
	{
		var me = World.SignIn();
		Room.SetState("busy");
		Room.SetState("connectingToLevelRoom");
		var service = World.ServiceRoom;
		Assert.Equal((uint)me.FirePower(), service.Sent.Last(m => m.Type == "pl_ask_room_id").GetUInt(0));

		var status = ((uint)me.Status).ToString();
		Server(service, "pl_ask_room_id", "level-1");
		var level = World.Room("LevelRoom");
		Assert.Equal("level-1", level.RoomId);
		Assert.Equal(me.FirePower().ToString(), level.RoomData["FirePower"]);
		Assert.Equal(me.Level.ToString(), level.JoinData["Level"]);
		Assert.Equal(status, level.JoinData["Status"]);
		Assert.IsType<ListRoomState>(Room.CurrentState);
		Assert.Contains(level.Sent, m => m.Type == "sv_playerlist");

		Server(level, "sv_playerlist", "simplebot1-a", 2, "randomUserID", 2, "user-b", 2);
		Assert.Equal(3, Room.Players.Count);
		Assert.True(Room.Players[0].EquipmentLoaded);
		Assert.Equal("Best match", Room.Players[1].UserName);
		Assert.Equal("user-b", service.Sent.Single(m => m.Type == "pl_user_eq_rq").GetString(0));
		Equipment("user-b", "Bee");
		Assert.Equal("Bee", Room.Players[2].UserName);

		((ListRoomState)Room.CurrentState).SendInvitePlayer("user-b");
		Assert.Equal("user-b", level.Sent.Last(m => m.Type == "sv_inviteToBattle").GetString(0));
		Server(level, "invitationReceived", "user-b", me.ConnectUserId);
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Server(level, "sv_agree", "user-b", me.ConnectUserId);

		var fight = World.Room("FightRoom");
		Assert.NotNull(fight);
		Assert.Equal(fight.RoomId, level.Sent.Last(m => m.Type == "pl_create_room").GetString(2));
		Assert.Equal("BattleField", Application.loadedLevelName);
		Assert.True(service.Sent.Last(m => m.Type == "pl_energy_used").GetBoolean(2));
	}

	[Fact]
	public void InvitationsAreAnsweredCanceledAndAThirdPlayerRefused()
	{
		var level = JoinLevelRoom("user-b", 2, "user-c", 2);

		Server(level, "sv_invitationToBattle", "user-b");
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Assert.Equal("user-b", Room.Opponent.ConnectUserId);
		var received = level.Sent.Last(m => m.Type == "invitationReceived");
		Assert.Equal(new[] { Me, "user-b" }, new[] { received.GetString(0), received.GetString(1) });
		Server(level, "sv_cancel", "user-c", Me, 0);
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Server(level, "sv_cancel", "user-b", Me, 0);
		Assert.IsType<ListRoomState>(Room.CurrentState);

		((ListRoomState)Room.CurrentState).SendInvitePlayer("nobody");
		Assert.IsType<ListRoomState>(Room.CurrentState);
		((ListRoomState)Room.CurrentState).SendInvitePlayer("user-b");
		Assert.IsType<TryingToSendInvitationState>(Room.CurrentState);
		Server(level, "invitationReceived", "user-c", Me);
		Assert.IsType<TryingToSendInvitationState>(Room.CurrentState);
		Server(level, "invitationReceived", "user-b", Me);
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Server(level, "sv_invitationToBattle", "user-b");
		Server(level, "sv_invitationToBattle", "user-c");
		var refusal = level.Sent.Single(m => m.Type == "sv_cancel");
		Assert.Equal(new object[] { Me, "user-c", 1 }, new object[] { refusal.GetString(0), refusal.GetString(1), refusal.GetInt(2) });
		Server(level, "sv_cancel", "user-b", Me, 0);
		Assert.IsType<ListRoomState>(Room.CurrentState);

		// A cancel while the invitation is on its way sends the player back through a new room-id ask.
		((ListRoomState)Room.CurrentState).SendInvitePlayer("user-b");
		Server(level, "sv_cancel", "user-b", Me, 0);
		Assert.IsType<ConnectingToLevelRoomState>(Room.CurrentState);
		Assert.Equal(2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_ask_room_id"));
	}

	[Fact]
	public void PlayerListTracksJoinsLeavesAndStatusesAndGivesBotsLocalLoadouts()
	{
		var level = JoinLevelRoom("simplebot1-x", 2, "simplebot1-y", 2, "trainingBot1", 1, "user-b", 0);
		var me = PlayerIONetwork.Instance.Player;
		var bots = Room.Players.Take(2).ToList();
		Assert.All(bots, b => Assert.InRange(b.Level, System.Math.Max(1u, me.Level - 1), me.Level + 1));
		Assert.NotEqual(bots[0].UserName, bots[1].UserName);
		Assert.Equal("Training Target", Room.Players[2].UserName);
		Assert.Equal(1u, Room.Players[2].Level);
		Assert.Equal(Statuses.Idle, Room.Players[3].Status);
		Assert.Single(World.ServiceRoom.Sent, m => m.Type == "pl_user_eq_rq");

		Server(level, "sv_playerlist", "user-b", 2);
		Assert.Equal(4, Room.Players.Count);
		Assert.Equal(Statuses.Ready, Room.Players[3].Status);
		Assert.Equal(2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_user_eq_rq"));
		Server(level, "sv_status", "user-b", 1);
		Server(level, "sv_status", "nobody", 1);
		Assert.Equal(Statuses.Busy, Room.Players[3].Status);

		var added = new List<string>();
		EventDispatcher.Instance.AddEventHandler("playerRoomPlayerAdded", a => added.Add(((LevelRoomPlayerAddedEventArgs)a).Player.ConnectUserId));
		Server(level, "pl_jnd_lr", "simplebot1-z");
		Server(level, "pl_jnd_lr", "user-c");
		Assert.Equal(new[] { "simplebot1-z" }, added);
		Equipment("user-c", "Cee");
		Equipment("stranger", "Who");
		Assert.Equal(new[] { "simplebot1-z", "user-c" }, added);
		Assert.Equal(Statuses.Ready, Room.Players.Last().Status);

		Server(level, "pl_lft", "user-b");
		Assert.DoesNotContain(Room.Players, p => p.ConnectUserId == "user-b");
		Assert.Equal(5, Room.Players.Count);
	}

	[Fact]
	public void RefusedRoomsEndTheirStepsWithoutBattle()
	{
		World.SignIn();
		var failed = new List<ConnectingEventType>();
		EventDispatcher.Instance.AddEventHandler("connectingEvent", a => failed.Add(((ConnectingEventArgs)a).EventType));
		Multiplayer.Refused.Add("LevelRoom");
		Room.SetState("connectingToLevelRoom");
		Server(World.ServiceRoom, "pl_ask_room_id", "level-1");
		Assert.Null(World.Room("LevelRoom"));
		Assert.Equal(new[] { ConnectingEventType.ConnectionFailed }, failed);

		var level = JoinLevelRoom("user-b", 2);
		Equipment("user-b", "Bee");
		((ListRoomState)Room.CurrentState).SendInvitePlayer("user-b");
		Server(level, "invitationReceived", "user-b", Me);
		Multiplayer.Refused.Add("FightRoom");
		Server(level, "sv_agree", "user-b", Me);
		Assert.Null(PlayerIONetwork.Instance.FightRoomConnection);
		Assert.DoesNotContain(level.Sent, m => m.Type == "pl_create_room");
		Assert.NotEqual("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void FriendsCallToBattleIsAcceptedAndItsRoomGoesToBattle()
	{
		JoinLevelRoom();
		var service = World.ServiceRoom;
		Server(service, "pl_call_to_battle", "friend-f", "svc-f");
		var agree = World.Room(null);
		Assert.Equal("svc-f", agree.RoomId);
		Assert.Equal(new[] { "friend-f", "", "true" }, new[] { agree.JoinData["AnswerToFight"], agree.JoinData["RoomID"], agree.JoinData["Answer"] });
		Assert.Equal("friend-f", Room.Opponent.ConnectUserId);
		Assert.Equal(Statuses.Busy, PlayerIONetwork.Instance.Player.Status);

		Server(service, "pl_answer_to_friend", true, "fight-9", "friend-f");
		Assert.Equal("fight-9", PlayerIONetwork.Instance.FightRoomId);
		Assert.Equal("BattleField", Application.loadedLevelName);
		Assert.True(service.Sent.Last(m => m.Type == "pl_energy_used").GetBoolean(2));
	}

	[Fact]
	public void CallToBattlePopupAcceptsOrDeclinesAfterTenSeconds()
	{
		World.SignIn();
		var popup = BuildHangar().CallToBattlePopup;
		EventDispatcher.Instance.Dispatch("callToBattlePopupShow", new CallToBattlePopupEventArgs("svc-f", "friend-f", "Eff"));
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Eff", popup.Name.text);
		Seconds(9);
		Assert.True(popup.gameObject.activeSelf);
		Seconds(2);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal("false", World.Room(null).JoinData["Answer"]);

		EventDispatcher.Instance.Dispatch("callToBattlePopupShow", new CallToBattlePopupEventArgs("svc-f", "friend-f", "Eff"));
		popup.OnAcceptClicked();
		var fight = World.Room("FightRoom");
		Assert.Equal(Me + "friend-f", fight.RoomId);
		Assert.Equal("false", fight.RoomData["BotMode"]);
		var answer = World.Room(null);
		Assert.Equal(new[] { "svc-f", fight.RoomId, "true" }, new[] { answer.RoomId, answer.JoinData["RoomID"], answer.JoinData["Answer"] });
		Assert.Same(fight, PlayerIONetwork.Instance.FightRoomConnection);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void FriendInvitedFromTheFriendListAgreesAndTheFightRoomIsPassedOn()
	{
		World.SignIn();
		BuildHangar();
		var service = World.ServiceRoom;
		var friends = new List<FriendRecord>();
		EventDispatcher.Instance.AddEventHandler("battleFriendList", a => friends = ((SocialHubFriendsListEventArgs)a).Friends);
		Room.SetState("friendlist");
		Assert.Contains(service.Sent, m => m.Type == "pl_friend_list");
		Server(service, "pl_friend_list", "friend-f", 0, "key-1");
		Assert.Equal("friend-f", friends.Single().ConnectUserId);

		((FriendListState)Room.CurrentState).SendInvitePlayer("friend-f");
		Assert.Equal("friend-f", service.Sent.Last(m => m.Type == "pl_ask_room").GetString(0));
		Assert.Equal("WaitingFriendPanel", Shown());
		Room.SetState("busy");
		Server(service, "pl_friend_list", "friend-g", 0, "key-2");
		Assert.Equal("friend-f", friends.Single().ConnectUserId);

		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		Assert.IsType<FriendInviteSentState>(Room.CurrentState);
		Server(service, "pl_call_to_battle", "friend-g", "svc-g");
		Assert.Equal(new[] { "svc-g", "false" }, new[] { World.Room(null).RoomId, World.Room(null).JoinData["Answer"] });
		Server(service, "pl_answer_to_friend", false, "", "friend-f");
		Assert.IsType<ListRoomState>(Room.CurrentState);

		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		Server(service, "pl_answer_to_friend", true, "", "friend-f");
		var fight = World.Room("FightRoom");
		Assert.Equal(Me + "friend-f", fight.RoomId);
		var answer = World.Room(null);
		Assert.Equal(new[] { "svc-f", fight.RoomId, "true" }, new[] { answer.RoomId, answer.JoinData["RoomID"], answer.JoinData["Answer"] });
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void FriendWaitingPanelsTimeOutAndDeclinesGoBack()
	{
		World.SignIn();
		var popups = BuildHangar();
		Room.SetState("friendlist");
		((FriendListState)Room.CurrentState).SendInvitePlayer("friend-f");
		Seconds(19);
		Assert.Equal("WaitingFriendPanel", Shown());
		Seconds(2);
		Assert.Equal("MainMenuPanel", Shown());

		((FriendListState)Room.CurrentState).SendInvitePlayer("friend-f");
		EventDispatcher.Instance.Dispatch("declineToBattlePopupShow", new DeclineButtonPopupEventArgs("Eff"));
		Assert.Equal("Eff", popups.DeclineBattlePopup.Name.text);
		Assert.Null(GameObject.Find("WaitingFriendPanel"));
		popups.DeclineBattlePopup.OnOkClicked();
		Assert.False(popups.DeclineBattlePopup.gameObject.activeSelf);
		Assert.Equal("MainMenuPanel", Shown());

		var requests = World.Add<CheckFriendRequests>("CheckFriendRequests");
		int before = World.ServiceRoom.Sent.Count(m => m.Type == "pl_ch_fr_rqs");
		Seconds(32);
		Assert.Equal(before + 2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_ch_fr_rqs"));
	}

	[Fact]
	public void FriendWaitingStateWaitsForARoomAndCancels()
	{
		JoinLevelRoom();
		var service = World.ServiceRoom;
		Server(service, "pl_call_to_battle", "friend-f", "svc-f");
		Server(service, "pl_answer_to_friend", true, "", "friend-f");
		Assert.Equal("FriendWaitingState", Room.CurrentState.GetType().Name);
		Room.ClickOnBackButton();
		Assert.Equal(new[] { "svc-f", "false" }, new[] { World.Room(null).RoomId, World.Room(null).JoinData["Answer"] });
		Assert.True(service.Sent.Last(m => m.Type == "pl_energy_used").GetBoolean(2));
		Assert.IsType<ListRoomState>(Room.CurrentState);

		Server(service, "pl_call_to_battle", "friend-f", "svc-f");
		Server(service, "pl_answer_to_friend", false, "", "friend-f");
		Assert.IsType<ListRoomState>(Room.CurrentState);
		Assert.NotEqual("BattleField", Application.loadedLevelName);
	}

	/// <summary>Signed in with the hangar built, in matching room "match-1" searching for an opponent.</summary>
	private static Connection Searching()
	{
		World.SignIn();
		BuildHangar();
		// Nothing in the game joins the matching room yet; the join is played as PlayerIONetwork would.
		PlayerIONetwork.Instance.Client.Multiplayer.CreateJoinRoom("match-1", RoomsID.MatchingRoom, true, null, null, PlayerIONetwork.Instance.InitializeMatchingRoom, null);
		PlayerIONetwork.Instance.MatchingRoom.SetState(State.SearchingForOpponent);
		return World.Room(RoomsID.MatchingRoom);
	}

	/// <summary>The matching room found level room "level-9", where the opponent joined.</summary>
	private static Connection Matched(string opponent)
	{
		var matching = Searching();
		Multiplayer.Held.Add("LevelRoom");
		Server(matching, "matchAskOpponent", "level-9");
		Assert.IsType<ConnectingToLevelRoomAfterMatchMakingState>(Room.CurrentState);
		Multiplayer.Answer();
		var level = World.Room("LevelRoom");
		Assert.Equal("level-9", level.RoomId);
		Assert.IsType<WaitingUntilAnotherPlayerJoinsState>(Room.CurrentState);
		Assert.Contains(level.Sent, m => m.Type == "sv_playerlist");
		Server(level, "pl_jnd_lr", opponent);
		Equipment(opponent, "Opp");
		return level;
	}

	[Fact]
	public void MatchmakingFindsAnOpponentAndThePrematchTimerAgrees()
	{
		var matching = Searching();
		Assert.Equal("WaitingPanel", Shown());
		Server(matching, "matchTime", 3);
		Seconds(2);
		Assert.DoesNotContain(matching.Sent, m => m.Type == "matchAskOpponent");
		Seconds(2);
		Assert.Single(matching.Sent, m => m.Type == "matchAskOpponent");
		Seconds(4);
		Assert.Single(matching.Sent, m => m.Type == "matchAskOpponent");

		var level = Matched("zed");
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Assert.Equal("zed", Room.Opponent.ConnectUserId);
		Assert.Equal("PreMatchingPanel", Shown());
		var panel = GameObject.Find("PreMatchingPanel").GetComponent<PrematchingPanel>();
		Seconds(5);
		Assert.Equal("10", panel.Counter.text);
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
		Seconds(10);
		Assert.Equal("zed", level.Sent.Single(m => m.Type == "sv_agree").GetString(1));
		Assert.Equal("WaitingPanel", Shown());

		Server(level, "pl_create_room", "other", Me, "fight-0");
		Assert.NotEqual("BattleField", Application.loadedLevelName);
		Server(level, "pl_create_room", "zed", Me, "fight-7");
		Assert.Equal("fight-7", PlayerIONetwork.Instance.FightRoomId);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void ReadyFlagsAgreeBeforeTheTimerAndTheInviterWaitsAfterIt()
	{
		var level = Matched("zed");
		var panel = GameObject.Find("PreMatchingPanel").GetComponent<PrematchingPanel>();
		panel.SendMessage("OnReadyClicked");
		var ready = level.Sent.Single(m => m.Type == "readyForBattle");
		Assert.Equal(new[] { Me, "zed" }, new[] { ready.GetString(0), ready.GetString(1) });
		Assert.Equal(Color.red, panel.PlayerStatus.color);
		Server(level, "readyForBattle", "zed", "someone-else");
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
		Server(level, "readyForBattle", "zed", Me);
		Assert.Single(level.Sent, m => m.Type == "sv_agree");
		Assert.Equal(Color.red, panel.EnemyStatus.color);
		Seconds(16);
		Assert.Single(level.Sent, m => m.Type == "sv_agree");

		level = Matched("abe");
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Seconds(16);
		Assert.Equal("WaitingPanel", Shown());
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BotFightStartsAfterTheTimerInTheTutorialElseWhenBothAreReady(bool tutorial)
	{
		JoinLevelRoom("simplebot1-x", 2);
		BuildHangar();
		if (tutorial)
		{
			PlayerPrefs.SetInt("TutorialStep", (int)TutorialSteps.FightingWithBot);
		}
		var bot = Room.Players.Single();
		Room.Opponent = bot;
		Room.SetState("preparingToFightWithBot");
		Assert.Equal("PreMatchingPanel", Shown());
		Seconds(16);
		if (!tutorial)
		{
			Assert.Null(World.Room("FightRoom"));
			GameObject.Find("PreMatchingPanel").SendMessage("OnReadyClicked");
		}
		var fight = World.Room("FightRoom");
		Assert.Equal("True", fight.RoomData["BotMode"]);
		Assert.Same(bot, PlayerIONetwork.Instance.Player.Bot);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void NoOpponentFoundReturnsToTheLevelRoomAndTheWaitingPanelTimesOut()
	{
		var matching = Searching();
		Server(matching, "matchTime", 1);
		Server(matching, "matchPlayerNotFound");
		Assert.False(matching.Connected);
		Assert.Null(PlayerIONetwork.Instance.MatchingRoomMessenger);
		Assert.IsType<ConnectingToLevelRoomState>(Room.CurrentState);
		Assert.Single(World.ServiceRoom.Sent, m => m.Type == "pl_ask_room_id");
		Seconds(2);
		Assert.Empty(matching.Sent);

		int energy = World.ServiceRoom.Sent.Count(m => m.Type == "pl_energy_used");
		Seconds(14);
		Assert.Equal("MainMenuPanel", Shown());
		Assert.True(GameObject.Find("ConnectionFailedPopup").activeSelf);
		Assert.Equal(energy + 1, World.ServiceRoom.Sent.Count(m => m.Type == "pl_energy_used"));
	}
}
