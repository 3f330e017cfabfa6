/*
 * Drives the hangar lobby end to end and checks its results. Each test signs in, builds the
 * hangar's panels and popups, and feeds server messages into fake rooms through `Server`,
 * `Equipment` and `Seconds`. It then checks three things: the messages sent back, the level room's
 * current state, and which panel is shown. The helpers share static fields (`_hangar`, `List`,
 * `_popups`) that `BuildHangar` fills, so `Rows`, `Fight` and `Shown` only work after it has run.
 * `JoinLevelRoom`, `Searching` and `Matched` each start from a fresh sign-in and lead to a later
 * step: the list, the matching room, or a matched opponent.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// Always read from the singleton, so after a new sign-in it gives the current level room, not
	/// the one seen before.
	/// </summary>
	private static LevelRoom Room
	{
		// Each test reads states, players and the opponent from this room.
		get { return PlayerIONetwork.Instance.LevelRoom; }
	}

	private static string Me
	{
		// The signed-in player's id; invite and cancel messages put it next to the other player's
		// id.
		get { return PlayerIONetwork.Instance.Player.ConnectUserId; }
	}

	/// <summary>Signed in, in the Hangar, whose battle button joined level room "level-1", which listed the players.</summary>
	private static Connection JoinLevelRoom(params object[] playerList)
	{
		// `BuildHangar` must follow the sign-in, and the player list must be opened before the
		// room-id answer can lead anywhere.
		World.SignIn();
		BuildHangar();
		_hangar.GoToPlayerList();
		// Answering the room-id ask is what makes the client join a room of type "LevelRoom",
		// which is then fetched by type.
		Server(World.ServiceRoom, "pl_ask_room_id", "level-1");
		var level = World.Room("LevelRoom");
		// The list is pairs of user id and status number, so an even count is expected. An empty
		// call gives a room with no players.
		Server(level, "sv_playerlist", playerList);
		return level;
	}

	private static WindowManager _hangar;
	private static BattleSearchListView List;
	private static PopupTrigger _popups;

	private static string[] Rows()
	{
		// Row labels in the order `GetComponentsInChildren` finds them under the grid, which
		// matches the order the rows were added.
		return List.Grid.GetComponentsInChildren<BattleSearchItem>().Select(r => r.Name.text).ToArray();
	}

	/// <summary>The user centres the row of the player and presses fight.</summary>
	private static void Fight(string userId)
	{
		World.Frames(1);
		// `Single` throws unless exactly one row belongs to `userId`, so the player's row must
		// already be listed (for another player, after its equipment answer).
		List.Grid.GetComponentsInChildren<BattleSearchItem>().Single(r => r.Player.ConnectUserId == userId).SendMessage("OnClick");
		World.Frames(1);
		// The fight press acts on the row picked by the click just before it.
		List.SendMessage("OnFightClicked");
		World.Frames(1);
	}

	/// <summary>The service room's answer to an equipment request.</summary>
	private static void Equipment(string userId, string name)
	{
		// Only the user id and the name matter here; the name becomes the row's label, as the
		// "Bee" and "Cee" rows show.
		World.ServiceRoom.Receive(Message.Create("pl_user_eq_rp", userId, name, "mech1", "black", 0u, 5u, 0, 0, 0u, 0u, 0u, 0u, 0u, 0u));
		World.Frames(1);
	}

	private static void Server(Connection room, string type, params object[] values)
	{
		// Every server message is followed by one frame, so whatever the client does in its update
		// has run before the next assertion.
		room.Receive(Message.Create(type, values));
		World.Frames(1);
	}

	/// <summary>Whole seconds of frames, the server answering the pings meanwhile.</summary>
	private static void Seconds(int count)
	{
		// `count` is the number of iterations. Each one runs one frame with a time step of 1f,
		// then queues a "pong" on the service room, so that pings sent in the meantime are
		// answered.
		for (int i = 0; i < count; i++)
		{
			World.Frames(1, 1f);
			World.ServiceRoom.Receive(Message.Create("pong"));
		}
	}

	private static T Panel<T>(PanelManager manager, string name) where T : Component
	{
		// Created inactive, so Unity delays `Awake` on the component added below until the panel
		// manager activates the panel.
		var panel = new GameObject(name);
		panel.SetActive(false);
		panel.transform.parent = manager.transform;
		// Registering the panel lets the manager switch to it by name; `Shown` reports the
		// manager's current panel.
		manager.Panels.Add(panel);
		return panel.AddComponent<T>();
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		// Child objects come from the shared world helper; the component is added to the new
		// child, not to `parent`.
		return World.Child(parent.gameObject, name).AddComponent<T>();
	}

	/// <summary>The Hangar with its lobby part: the panel manager with its panels, the pre-match timer and the popups.</summary>
	private static PopupTrigger BuildHangar()
	{
		// The hangar's window manager is kept so tests can open the player list; the lobby panels
		// below are built beside it.
		_hangar = World.BuildHangar();
		var root = new GameObject("Panels");
		root.SetActive(false);
		var manager = root.AddComponent<PanelManager>();
		root.AddComponent<PanelManagerEventListener>().PanelManager = manager;
		root.AddComponent<PrematchingTimer>();
		var main = Panel<Transform>(manager, "MainMenuPanel");
		main.gameObject.SetActive(true);
		// The main menu starts as the shown panel. `Shown` returns "MainMenuPanel" until the lobby
		// switches panels, and again after the matching timeout.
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
		List = Panel<BattleSearchListView>(manager, "BattleSearch");
		// The scroll list gets a `UIPanelNG` and holds the grid that `Rows` and `Fight` search.
		var scroll = Child<UIDraggablePanel>(List, "ScrollList");
		scroll.gameObject.AddComponent<UIPanelNG>();
		List.Grid = Child<UIGrid>(scroll, "Grid");
		List.Prefab = World.Prefab("BattleSearchItem");
		// Every row is cloned from this prefab, so each row gets click centring and a name label
		// to read back.
		List.Prefab.AddComponent<CenterOnClick>();
		List.Prefab.AddComponent<BattleSearchItem>().Name = World.Child(List.Prefab, "Name").AddComponent<UILabel>();
		// Waking the root here lets all the lobby components start with their references already
		// set.
		root.SetActive(true);

		var popups = new GameObject("Popups");
		popups.SetActive(false);
		var trigger = popups.AddComponent<PopupTrigger>();
		trigger.CallToBattlePopup = Child<CallToBattlePopup>(trigger, "CallToBattlePopup");
		trigger.CallToBattlePopup.Name = Child<UILabel>(trigger.CallToBattlePopup, "Name");
		trigger.CallToBattlePopup.Decline = Child<UILabel>(trigger.CallToBattlePopup, "Decline");
		// The call-to-battle and decline popups start hidden; the tests check that incoming calls
		// and refusals show them.
		trigger.CallToBattlePopup.gameObject.SetActive(false);
		trigger.DeclineBattlePopup = Child<DeclineBattlePopup>(trigger, "DeclineBattlePopup");
		trigger.DeclineBattlePopup.Name = Child<UILabel>(trigger.DeclineBattlePopup, "Name");
		trigger.DeclineBattlePopup.gameObject.SetActive(false);
		// The other popups are bare hidden objects; three of them carry the component their
		// trigger field needs.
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
		// One frame lets the newly activated components run their first update before the test
		// goes on.
		World.Frames(1);
		// The trigger is kept in `_popups` for the decline-popup checks and is also returned.
		return _popups = trigger;
	}

	private static GameObject Hidden(string name)
	{
		// Hidden from the start, so an assertion that a popup is active means the code under test
		// opened it.
		var popup = new GameObject(name);
		popup.SetActive(false);
		return popup;
	}

	private static string Shown()
	{
		// `Single` throws unless exactly one `PanelManager` exists; the name is that of the panel
		// the manager last switched to.
		return ((PanelManager)Object.FindObjectsOfType(typeof(PanelManager)).Single())._currentPanel.name;
	}

	[Fact]
	public void APlayerPickedFromTheBattleListIsInvitedAndTheBattleStarts()
	{
		var me = World.SignIn();
		BuildHangar();
		_hangar.GoToPlayerList();
		Assert.Equal("BattleSearch", Shown());
		var service = World.ServiceRoom;
		// The first room-id ask carries the player's fire power as an unsigned int at index 0.
		Assert.Equal((uint)me.FirePower(), service.Sent.Last(m => m.Type == "pl_ask_room_id").GetUInt(0));

		// The status is taken before the join, so the check below compares with the value the join
		// data must carry.
		var status = ((uint)me.Status).ToString();
		Server(service, "pl_ask_room_id", "level-1");
		var level = World.Room("LevelRoom");
		Assert.Equal("level-1", level.RoomId);
		// Fire power goes into the room data; level and status go into the join data.
		Assert.Equal(me.FirePower().ToString(), level.RoomData["FirePower"]);
		Assert.Equal(me.Level.ToString(), level.JoinData["Level"]);
		Assert.Equal(status, level.JoinData["Status"]);
		Assert.IsType<ListRoomState>(Room.CurrentState);
		// Once in the level room the client asks for its player list.
		Assert.Contains(level.Sent, m => m.Type == "sv_playerlist");

		// The list shows the bots and "Best match" at once, another player once its equipment is in.
		Server(level, "sv_playerlist", "simplebot1-a", 2, "randomUserID", 2, "user-b", 2);
		Assert.Equal(3, Room.Players.Count);
		// Only `user-b` triggers an equipment request; the bot at index 0 already counts as
		// loaded.
		Assert.True(Room.Players[0].EquipmentLoaded);
		Assert.Equal("user-b", service.Sent.Single(m => m.Type == "pl_user_eq_rq").GetString(0));
		Equipment("user-b", "Bee");
		// "randomUserID" is shown as "Best match"; `user-b` appears only after its equipment
		// answer, under the name from that answer.
		Assert.Equal(new[] { Room.Players[0].UserName, "Best match", "Bee" }, Rows());

		Fight("user-b");
		// Pressing fight invites the centred player, named at index 0.
		Assert.Equal("user-b", level.Sent.Last(m => m.Type == "sv_inviteToBattle").GetString(0));
		// The server's echo of the invitation moves the room from trying-to-send to invite-sent.
		Server(level, "invitationReceived", "user-b", me.ConnectUserId);
		Assert.IsType<InviteSentState>(Room.CurrentState);
		// An agree from the invited player creates a fight room. Its id goes out as the third
		// value of `pl_create_room`, the battle scene loads, and the energy message carries true
		// at index 2.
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
		var level = JoinLevelRoom("user-b", 2, "user-c", 2, "user-d", 2);

		// A player who left after being picked is not invited.
		List.Grid.GetComponentsInChildren<BattleSearchItem>().Single(r => r.Player.ConnectUserId == "user-d").SendMessage("OnClick");
		Server(level, "pl_lft", "user-d");
		List.SendMessage("OnFightClicked");
		// Fight is pressed for a player who has already left, so no invitation is tried and the
		// list state stays.
		Assert.IsType<ListRoomState>(Room.CurrentState);
		Fight("user-b");
		Assert.IsType<TryingToSendInvitationState>(Room.CurrentState);
		// An echo naming a player other than the one invited changes nothing.
		Server(level, "invitationReceived", "user-c", Me);
		Assert.IsType<TryingToSendInvitationState>(Room.CurrentState);
		Server(level, "invitationReceived", "user-b", Me);
		Assert.IsType<InviteSentState>(Room.CurrentState);
		// While an invitation is out, an invitation from the invited player itself sends no
		// refusal.
		Server(level, "sv_invitationToBattle", "user-b");
		Server(level, "sv_invitationToBattle", "user-c");
		var refusal = level.Sent.Single(m => m.Type == "sv_cancel");
		// An invitation from a third player is refused with `sv_cancel`, carrying this player, the
		// caller and the code 1.
		Assert.Equal(new object[] { Me, "user-c", 1 }, new object[] { refusal.GetString(0), refusal.GetString(1), refusal.GetInt(2) });
		Server(level, "sv_cancel", "user-b", Me, 0);
		// Code 0 from the invited player cancels the invitation and returns to the list.
		Assert.IsType<ListRoomState>(Room.CurrentState);

		Server(level, "sv_invitationToBattle", "user-b");
		// From the list, an invitation is accepted into invite-received, with the caller as
		// opponent. The echo sent back puts this player first and the caller second.
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Assert.Equal("user-b", Room.Opponent.ConnectUserId);
		var received = level.Sent.Last(m => m.Type == "invitationReceived");
		Assert.Equal(new[] { Me, "user-b" }, new[] { received.GetString(0), received.GetString(1) });
		Server(level, "sv_cancel", "user-c", Me, 0);
		// A cancel from someone other than the opponent is ignored; only the opponent's cancel
		// returns to the list.
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Server(level, "sv_cancel", "user-b", Me, 0);
		Assert.IsType<ListRoomState>(Room.CurrentState);

		// A cancel while the invitation is on its way sends the player back through a new room-id ask.
		level = JoinLevelRoom("user-b", 2);
		// The cancel arrives before any echo, while the invitation is still being sent.
		Fight("user-b");
		Server(level, "sv_cancel", "user-b", Me, 0);
		Assert.IsType<ConnectingToLevelRoomState>(Room.CurrentState);
		// Two room-id asks in all, the join's and the new one.
		Assert.Equal(2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_ask_room_id"));
	}

	[Fact]
	public void PlayerListTracksJoinsLeavesAndStatusesAndGivesBotsLocalLoadouts()
	{
		// Two simple bots, one training bot with status 1, and a real player with status 0 (shown
		// as idle).
		var level = JoinLevelRoom("simplebot1-x", 2, "simplebot1-y", 2, "trainingBot1", 1, "user-b", 0);
		var me = PlayerIONetwork.Instance.Player;
		var bots = Room.Players.Take(2).ToList();
		// Bot levels stay within one of the player's level, and never below 1. Level 5 allows 4 to
		// 6; level 1 allows 1 to 2, because `Max` raises 0 to 1.
		Assert.All(bots, b => Assert.InRange(b.Level, System.Math.Max(1u, me.Level - 1), me.Level + 1));
		Assert.NotEqual(bots[0].UserName, bots[1].UserName);
		// The training bot gets a fixed name and level 1, whatever status the list gave it.
		Assert.Equal("Training Target", Room.Players[2].UserName);
		Assert.Equal(1u, Room.Players[2].Level);
		Assert.Equal(Statuses.Idle, Room.Players[3].Status);
		// Bots need no equipment request, so only `user-b` asks for one.
		Assert.Single(World.ServiceRoom.Sent, m => m.Type == "pl_user_eq_rq");

		// Listing a known player again updates its status (2 is ready) without adding a player,
		// but asks for its equipment again.
		Server(level, "sv_playerlist", "user-b", 2);
		Assert.Equal(4, Room.Players.Count);
		Assert.Equal(Statuses.Ready, Room.Players[3].Status);
		Assert.Equal(2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_user_eq_rq"));
		Server(level, "sv_status", "user-b", 1);
		// A status for an unknown id is dropped; `user-b` keeps status 1, busy.
		Server(level, "sv_status", "nobody", 1);
		Assert.Equal(Statuses.Busy, Room.Players[3].Status);

		// A joining bot is listed at once, a joining player once its equipment is in.
		Server(level, "pl_jnd_lr", "simplebot1-z");
		Server(level, "pl_jnd_lr", "user-c");
		// A joining bot is listed at once, but a joining player is not, so the last row is still
		// the new bot.
		Assert.Equal(Room.Players[4].UserName, Rows().Last());
		Equipment("user-c", "Cee");
		// Equipment for an id nobody listed adds no row. The 6 rows are the 4 first players, the
		// new bot and "Cee".
		Equipment("stranger", "Who");
		Assert.Equal(6, Rows().Length);
		Assert.Equal("Cee", Rows().Last());
		Assert.Equal(Statuses.Ready, Room.Players.Last().Status);

		Server(level, "pl_lft", "user-b");
		Assert.DoesNotContain(Room.Players, p => p.ConnectUserId == "user-b");
		// After the leave, 5 players remain, and the rows follow them in the same order.
		Assert.Equal(5, Room.Players.Count);
		Assert.Equal(Room.Players.Select(p => p.UserName), Rows());
	}

	[Fact]
	public void RefusedRoomsEndTheirStepsWithoutBattle()
	{
		World.SignIn();
		BuildHangar();
		var failed = new List<ConnectingEventType>();
		// Every connecting event is recorded; only a failure is expected.
		EventDispatcher.Instance.AddEventHandler("connectingEvent", a => failed.Add(((ConnectingEventArgs)a).EventType));
		// `Multiplayer.Refused` names room types whose joins fail, so the level room is never
		// joined.
		Multiplayer.Refused.Add("LevelRoom");
		_hangar.GoToPlayerList();
		Server(World.ServiceRoom, "pl_ask_room_id", "level-1");
		Assert.Null(World.Room("LevelRoom"));
		Assert.Equal(new[] { ConnectingEventType.ConnectionFailed }, failed);

		var level = JoinLevelRoom("user-b", 2);
		Equipment("user-b", "Bee");
		Fight("user-b");
		Server(level, "invitationReceived", "user-b", Me);
		// Refusing only the fight room lets the lobby steps run up to the agree, which then ends
		// without a room, a create message or the battle scene.
		Multiplayer.Refused.Add("FightRoom");
		Server(level, "sv_agree", "user-b", Me);
		Assert.Null(PlayerIONetwork.Instance.FightRoomConnection);
		Assert.DoesNotContain(level.Sent, m => m.Type == "pl_create_room");
		Assert.NotEqual("BattleField", Application.loadedLevelName);

		// A friend who agreed is told that the fight is off, and the list comes back.
		JoinLevelRoom("simplebot1-x", 2);
		var service = World.ServiceRoom;
		// The friends tab is opened with a bot already in the list.
		List.SendMessage("OnFriendsClicked");
		Server(service, "pl_friend_list", "friend-f", 0, "key-1");
		Fight("friend-f");
		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		// `Held` keeps the fight-room join waiting until `Multiplayer.Answer`; refusing it before
		// the answer makes that join fail.
		Multiplayer.Held.Add("FightRoom");
		Server(service, "pl_answer_to_friend", true, "", "friend-f", "Eff");
		Multiplayer.Refused.Add("FightRoom");
		Multiplayer.Answer();
		// The failed join still answers the friend: "false" through the room named "svc-f".
		Assert.Equal(new[] { "svc-f", "false" }, new[] { World.Room(null).RoomId, World.Room(null).JoinData["Answer"] });
		Assert.IsType<ListRoomState>(Room.CurrentState);
	}

	[Fact]
	public void FriendsCallToBattleIsAcceptedAndItsRoomGoesToBattle()
	{
		// No players are listed; the call comes while the lobby is in its list state.
		JoinLevelRoom();
		var service = World.ServiceRoom;
		Server(service, "pl_call_to_battle", "friend-f", "svc-f", "Eff");
		// In the lobby the call is accepted at once. The answer room "svc-f" gets the caller's id,
		// an empty room id and "true", and the player becomes busy.
		var agree = World.Room(null);
		Assert.Equal("svc-f", agree.RoomId);
		Assert.Equal(new[] { "friend-f", "", "true" }, new[] { agree.JoinData["AnswerToFight"], agree.JoinData["RoomID"], agree.JoinData["Answer"] });
		Assert.Equal("friend-f", Room.Opponent.ConnectUserId);
		Assert.Equal(Statuses.Busy, PlayerIONetwork.Instance.Player.Status);

		// The friend's answer brings the fight room id "fight-9", which the client takes and then
		// starts the battle.
		Server(service, "pl_answer_to_friend", true, "fight-9", "friend-f", "Eff");
		Assert.Equal("fight-9", PlayerIONetwork.Instance.FightRoomId);
		Assert.Equal("BattleField", Application.loadedLevelName);
		Assert.True(service.Sent.Last(m => m.Type == "pl_energy_used").GetBoolean(2));
	}

	[Fact]
	public void AFriendsCallInTheMenusPopsUpAndIsDeclinedAfterTenSecondsOrAccepted()
	{
		World.SignIn();
		// Only the hangar is built, without the player list, so the call reaches the menus and
		// shows a popup.
		var popup = BuildHangar().CallToBattlePopup;
		Server(World.ServiceRoom, "pl_call_to_battle", "friend-f", "svc-f", "Eff");
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Eff", popup.Name.text);
		// Still shown after 9 seconds and gone after 11, so the automatic decline fires between
		// the two and answers "false".
		Seconds(9);
		Assert.True(popup.gameObject.activeSelf);
		Seconds(2);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal("false", World.Room(null).JoinData["Answer"]);

		Server(World.ServiceRoom, "pl_call_to_battle", "friend-f", "svc-f", "Eff");
		// Accepting from the popup creates the fight room itself. Its id is this player's id
		// followed by the caller's, and its bot mode is off.
		popup.OnAcceptClicked();
		var fight = World.Room("FightRoom");
		Assert.Equal(Me + "friend-f", fight.RoomId);
		Assert.Equal("false", fight.RoomData["BotMode"]);
		var answer = World.Room(null);
		// The answer room "svc-f" carries the new fight room id and "true", and the popup closes.
		Assert.Equal(new[] { "svc-f", fight.RoomId, "true" }, new[] { answer.RoomId, answer.JoinData["RoomID"], answer.JoinData["Answer"] });
		Assert.Same(fight, PlayerIONetwork.Instance.FightRoomConnection);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void AFriendCalledFromTheFriendsTabAgreesAndTheFightRoomIsPassedOn()
	{
		JoinLevelRoom("simplebot1-x", 2);
		var service = World.ServiceRoom;
		List.SendMessage("OnFriendsClicked");
		// The friends tab switches the room state and asks the service room for the friend list.
		Assert.IsType<FriendListState>(Room.CurrentState);
		Assert.Contains(service.Sent, m => m.Type == "pl_friend_list");
		// Each friend entry is an id, a status number and a key; the name is requested separately,
		// and the row shows the name from the answer.
		Server(service, "pl_friend_list", "friend-f", 0, "key-1");
		Assert.Equal("friend-f", service.Sent.Last(m => m.Type == "userNameRequest").GetString(0));
		Server(service, "userNameResponse", "friend-f", "Eff");
		Assert.Equal(new[] { "Eff" }, Rows());

		Fight("friend-f");
		// Fighting a friend asks the service for a room for that friend and shows the waiting
		// panel.
		Assert.Equal("friend-f", service.Sent.Last(m => m.Type == "pl_ask_room").GetString(0));
		Assert.Equal("WaitingFriendPanel", Shown());
		// The reply names the service room "svc-f" and moves to friend-invite-sent.
		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		Assert.IsType<FriendInviteSentState>(Room.CurrentState);
		// Another friend's call while this invite is out is declined with "false" through that
		// caller's room.
		Server(service, "pl_call_to_battle", "friend-g", "svc-g", "Gee");
		Assert.Equal(new[] { "svc-g", "false" }, new[] { World.Room(null).RoomId, World.Room(null).JoinData["Answer"] });

		// Agreeing with an empty room id makes this side create the fight room, named with its own
		// id first. The id is sent through "svc-f" with "true".
		Server(service, "pl_answer_to_friend", true, "", "friend-f", "Eff");
		var fight = World.Room("FightRoom");
		Assert.Equal(Me + "friend-f", fight.RoomId);
		var answer = World.Room(null);
		Assert.Equal(new[] { "svc-f", fight.RoomId, "true" }, new[] { answer.RoomId, answer.JoinData["RoomID"], answer.JoinData["Answer"] });
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void FriendWaitingPanelTimesOutADeclinePopsUpAndAnAcceptFromTheMenusJoinsTheFriendsRoom()
	{
		JoinLevelRoom("simplebot1-x", 2);
		var service = World.ServiceRoom;
		List.SendMessage("OnFriendsClicked");
		Server(service, "pl_friend_list", "friend-f", 0, "key-1");
		Fight("friend-f");
		// The waiting panel is still shown after 19 seconds and gone after 21, when the list comes
		// back.
		Seconds(19);
		Assert.Equal("WaitingFriendPanel", Shown());
		Seconds(2);
		Assert.Equal("BattleSearch", Shown());

		Fight("friend-f");
		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		// A refusal returns to the list and shows the decline popup with the friend's name. The
		// waiting panel is no longer active, since `GameObject.Find` skips inactive objects.
		Server(service, "pl_answer_to_friend", false, "", "friend-f", "Eff");
		Assert.IsType<ListRoomState>(Room.CurrentState);
		Assert.True(_popups.DeclineBattlePopup.gameObject.activeSelf);
		Assert.Equal("Eff", _popups.DeclineBattlePopup.Name.text);
		Assert.Null(GameObject.Find("WaitingFriendPanel"));
		_popups.DeclineBattlePopup.OnOkClicked();
		World.Frames(1);
		Assert.False(_popups.DeclineBattlePopup.gameObject.activeSelf);
		Assert.Equal("BattleSearch", Shown());
		// After the popup is closed, the battle list is back with only the bot.
		Assert.Equal(new[] { Room.Players.Single().UserName }, Rows());

		// Over 32 seconds the friend-request checker sends two requests.
		var requests = World.Add<CheckFriendRequests>("CheckFriendRequests");
		int before = service.Sent.Count(m => m.Type == "pl_ch_fr_rqs");
		Seconds(32);
		Assert.Equal(before + 2, service.Sent.Count(m => m.Type == "pl_ch_fr_rqs"));

		// A friend who accepts from the call popup in the menus has made the fight room: it is joined, not made again.
		List.SendMessage("OnFriendsClicked");
		Server(service, "pl_friend_list", "friend-f", 0, "key-1");
		Fight("friend-f");
		Server(service, "pl_ask_room", "friend-f", 0u, "svc-f");
		// A non-empty room id in the agree means the friend has already made that room, so it is
		// taken as the fight room id and no room is created here.
		Server(service, "pl_answer_to_friend", true, "friend-f" + Me, "friend-f", "Eff");
		Assert.Null(World.Room("FightRoom"));
		Assert.Equal("friend-f" + Me, PlayerIONetwork.Instance.FightRoomId);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void FriendWaitingStateWaitsForARoomAndCancels()
	{
		JoinLevelRoom();
		var service = World.ServiceRoom;
		Server(service, "pl_call_to_battle", "friend-f", "svc-f", "Eff");
		Server(service, "pl_answer_to_friend", true, "", "friend-f", "Eff");
		// The state is checked by type name only. After accepting a call, an agree with no room id
		// leaves the lobby waiting for one.
		Assert.Equal("FriendWaitingState", Room.CurrentState.GetType().Name);
		// Backing out answers "false" through "svc-f", still reports energy with true at index 2,
		// and returns to the list.
		Room.ClickOnBackButton();
		Assert.Equal(new[] { "svc-f", "false" }, new[] { World.Room(null).RoomId, World.Room(null).JoinData["Answer"] });
		Assert.True(service.Sent.Last(m => m.Type == "pl_energy_used").GetBoolean(2));
		Assert.IsType<ListRoomState>(Room.CurrentState);

		Server(service, "pl_call_to_battle", "friend-f", "svc-f", "Eff");
		// A refusal after this side has accepted also returns to the list, with no battle.
		Server(service, "pl_answer_to_friend", false, "", "friend-f", "Eff");
		Assert.IsType<ListRoomState>(Room.CurrentState);
		Assert.NotEqual("BattleField", Application.loadedLevelName);
	}

	/// <summary>In the Hangar, "Best match" picked from the battle list: the matching room joined, searching for an opponent.</summary>
	private static Connection Searching()
	{
		// "randomUserID" is the best-match entry; fighting it closes the level room and joins the
		// matching room instead.
		var level = JoinLevelRoom("randomUserID", 2);
		Fight("randomUserID");
		Assert.False(level.Connected);
		return World.Room(RoomsID.MatchingRoom);
	}

	/// <summary>The matching room found level room "level-9", where the opponent joined.</summary>
	private static Connection Matched(string opponent)
	{
		var matching = Searching();
		// Holding the level-room join makes the connecting-after-matchmaking state visible before
		// `Answer` lets the join finish.
		Multiplayer.Held.Add("LevelRoom");
		Server(matching, "matchAskOpponent", "level-9");
		Assert.IsType<ConnectingToLevelRoomAfterMatchMakingState>(Room.CurrentState);
		Multiplayer.Answer();
		var level = World.Room("LevelRoom");
		Assert.Equal("level-9", level.RoomId);
		// In the matched level room the lobby asks for the player list and waits for the opponent
		// to join.
		Assert.IsType<WaitingUntilAnotherPlayerJoinsState>(Room.CurrentState);
		Assert.Contains(level.Sent, m => m.Type == "sv_playerlist");
		Server(level, "pl_jnd_lr", opponent);
		// The opponent's join counts only once its equipment has arrived.
		Equipment(opponent, "Opp");
		return level;
	}

	[Fact]
	public void BestMatchFindsAnOpponentAndThePrematchTimerAgrees()
	{
		var matching = Searching();
		Assert.Equal("WaitingPanel", Shown());
		// The matching room is joined with the player's level.
		Assert.Equal(PlayerIONetwork.Instance.Player.Level.ToString(), matching.JoinData["Level"]);
		// With a match time of 3, no opponent ask exists after 2 seconds, one exists after 4, and
		// there is still only one after 8.
		Server(matching, "matchTime", 3);
		Seconds(2);
		Assert.DoesNotContain(matching.Sent, m => m.Type == "matchAskOpponent");
		Seconds(2);
		Assert.Single(matching.Sent, m => m.Type == "matchAskOpponent");
		Seconds(4);
		Assert.Single(matching.Sent, m => m.Type == "matchAskOpponent");

		// `Matched` starts again from a new sign-in. Against "zed", this side receives the
		// invitation and shows the pre-match panel.
		var level = Matched("zed");
		Assert.IsType<InviteReceivedState>(Room.CurrentState);
		Assert.Equal("zed", Room.Opponent.ConnectUserId);
		Assert.Equal("PreMatchingPanel", Shown());
		var panel = GameObject.Find("PreMatchingPanel").GetComponent<PrematchingPanel>();
		Seconds(5);
		// The counter reads 10 after 5 seconds. After 15 seconds the timer has sent the agree,
		// with "zed" at index 1, and shows the waiting panel.
		Assert.Equal("10", panel.Counter.text);
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
		Seconds(10);
		Assert.Equal("zed", level.Sent.Single(m => m.Type == "sv_agree").GetString(1));
		Assert.Equal("WaitingPanel", Shown());

		// A create message from a player other than the opponent is ignored; the opponent's one
		// gives the fight room id and starts the battle.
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
		// Pressing ready sends this player's id and the opponent's, and turns the own status red.
		panel.SendMessage("OnReadyClicked");
		var ready = level.Sent.Single(m => m.Type == "readyForBattle");
		Assert.Equal(new[] { Me, "zed" }, new[] { ready.GetString(0), ready.GetString(1) });
		Assert.Equal(Color.red, panel.PlayerStatus.color);
		// A ready addressed to another player is ignored; one addressed to this player makes this
		// side agree once and turns the enemy status red.
		Server(level, "readyForBattle", "zed", "someone-else");
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
		Server(level, "readyForBattle", "zed", Me);
		Assert.Single(level.Sent, m => m.Type == "sv_agree");
		Assert.Equal(Color.red, panel.EnemyStatus.color);
		// After both ready flags, the expired timer sends no second agree.
		Seconds(16);
		Assert.Single(level.Sent, m => m.Type == "sv_agree");

		level = Matched("abe");
		// Against "abe" this side is the inviter. Its timer runs out to the waiting panel but
		// keeps invite-sent and never sends an agree.
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Seconds(16);
		Assert.Equal("WaitingPanel", Shown());
		Assert.IsType<InviteSentState>(Room.CurrentState);
		Assert.DoesNotContain(level.Sent, m => m.Type == "sv_agree");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ABotPickedFromTheListIsFoughtAfterTheTimerInTheTutorialElseWhenBothAreReady(bool tutorial)
	{
		JoinLevelRoom("simplebot1-x", 2);
		if (tutorial)
		{
			// The tutorial step only changes what happens when the timer runs out.
			PlayerPrefs.SetInt("TutorialStep", (int)TutorialSteps.FightingWithBot);
		}
		var bot = Room.Players.Single();
		Fight("simplebot1-x");
		// Fighting a bot makes it the opponent and shows the pre-match panel, as with a real
		// player.
		Assert.Same(bot, Room.Opponent);
		Assert.Equal("PreMatchingPanel", Shown());
		Seconds(16);
		// Outside the tutorial no fight room exists after 16 seconds; it comes only once ready is
		// pressed.
		if (!tutorial)
		{
			Assert.Null(World.Room("FightRoom"));
			GameObject.Find("PreMatchingPanel").SendMessage("OnReadyClicked");
		}
		var fight = World.Room("FightRoom");
		// The fight room is joined in bot mode ("True"), and the bot becomes the player's bot
		// before the battle scene loads.
		Assert.Equal("True", fight.RoomData["BotMode"]);
		Assert.Same(bot, PlayerIONetwork.Instance.Player.Bot);
		Assert.Equal("BattleField", Application.loadedLevelName);
	}

	[Fact]
	public void NoOpponentFoundReturnsToTheLevelRoomAndTheWaitingPanelTimesOut()
	{
		var matching = Searching();
		// "Not found" closes the matching room, drops its messenger and goes back through a second
		// room-id ask.
		Server(matching, "matchTime", 1);
		Server(matching, "matchPlayerNotFound");
		Assert.False(matching.Connected);
		Assert.Null(PlayerIONetwork.Instance.MatchingRoomMessenger);
		Assert.IsType<ConnectingToLevelRoomState>(Room.CurrentState);
		Assert.Equal(2, World.ServiceRoom.Sent.Count(m => m.Type == "pl_ask_room_id"));
		Seconds(2);
		// With the matching room closed, its one-second match time sends nothing more.
		Assert.Empty(matching.Sent);

		int energy = World.ServiceRoom.Sent.Count(m => m.Type == "pl_energy_used");
		// No room-id answer comes. After 19 more seconds the lobby has given up: main menu,
		// connection-failed popup, and one more energy message.
		Seconds(19);
		Assert.Equal("MainMenuPanel", Shown());
		Assert.True(GameObject.Find("ConnectionFailedPopup").activeSelf);
		Assert.Equal(energy + 1, World.ServiceRoom.Sent.Count(m => m.Type == "pl_energy_used"));
	}
}
