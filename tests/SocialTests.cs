/*
 * Checks the social side of the hangar: friends list and relation changes, the message inbox,
 * leaderboards, player and enemy profiles, and Facebook invites and shares. Each test signs in,
 * builds only the components it needs from bare game objects, and feeds fake server messages or
 * fake database objects. It then reads labels, active flags and the messages sent back. Scene
 * parts are built inactive and activated once their fields are set, so the components start with
 * every reference in place. Fields shared by several panel types are filled by name through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// ---- friends ----

	[Fact]
	public void FriendsHubShowsTheServersListAndAnswersInvites()
	{
		World.SignIn();
		var room = World.ServiceRoom;
		var hub = BuildFriendsHub();
		World.Frames(1);
		// Starting the hub asks once for the friend list.
		Assert.Single(room.Sent, m => m.Type == "pl_friend_list");

		// Rows are named after the prefab they were cloned from, so the names show each friend's
		// status kind. A non-empty list hides the "no friends" text.
		room.Receive(FriendList(("ann", FriendStatus.Online), ("bob", FriendStatus.Offline), ("cid", FriendStatus.InviteFrom)));
		World.Frames(2);
		Assert.Equal(new[] { "ann Online(Clone)", "bob Offline(Clone)", "cid Invitation(Clone)" }, Rows(hub));
		Assert.False(hub.Text.activeSelf);

		// Each row asks for its user name once; the server's answer fills only that row.
		Assert.Equal(new[] { "ann", "bob", "cid" }, room.Sent.Where(m => m.Type == "userNameRequest").Select(m => m.GetString(0)));
		room.Receive(Message.Create("userNameResponse", "ann", "Ann"));
		World.Frames(1);
		// Only the row whose id was answered gets a caption; the others stay empty.
		Assert.Equal(new[] { "Ann", "", "" }, Items(hub).Select(i => i.CaptionValue.text));

		Items(hub).Single(i => i.ConnectUserId == "cid").OnAcceptClicked();
		World.Frames(1);
		var answer = room.Sent.Last();
		// Accepting answers with the friend's key (the third value of its list entry), not its id,
		// and true. The row then leaves the list.
		Assert.Equal(("pl_change_relation_answer", "r-cid", true), (answer.Type, answer.GetString(0), answer.GetBoolean(1)));
		Assert.Equal(new[] { "ann", "bob" }, Items(hub).Select(i => i.ConnectUserId));
	}

	[Fact]
	public void FriendFiltersShowOnlyTheirStatuses()
	{
		World.SignIn();
		var room = World.ServiceRoom;
		var hub = BuildFriendsHub();
		World.Frames(1);
		// One friend of each status; the same message is replayed after every tab change.
		var list = FriendList(("ann", FriendStatus.Online), ("bob", FriendStatus.Offline), ("cid", FriendStatus.InviteFrom), ("dan", FriendStatus.Confirmation));

		// All: online and offline friends, invites, then the rows waiting for confirmation, which have no other tab.
		room.Receive(list);
		World.Frames(2);
		Assert.Equal(new[] { "ann Online(Clone)", "bob Offline(Clone)", "cid Invitation(Clone)", "dan Confirmation(Clone)" }, Rows(hub));

		// Each filter's expected ids: the online tab also lists offline friends, and the
		// confirmation row "dan" shows in no tab.
		var expected = new Dictionary<Filter, string[]>
		{
			{ Filter.Online, new[] { "ann", "bob" } },
			{ Filter.Invites, new[] { "cid" } },
			{ Filter.Request, new string[0] }
		};
		foreach (var pair in expected)
		{
			int asked = room.Sent.Count(m => m.Type == "pl_friend_list");
			// Every tab change asks the server for the list again before showing the filtered
			// rows.
			FilterTab(pair.Key).OnRelease();
			Assert.Equal(asked + 1, room.Sent.Count(m => m.Type == "pl_friend_list"));
			room.Receive(list);
			World.Frames(2);
			Assert.Equal(pair.Value, Items(hub).Select(i => i.ConnectUserId));
		}

		// An empty list shows the "no friends" text.
		room.Receive(Message.Create("pl_friend_list"));
		World.Frames(2);
		Assert.True(hub.Text.activeSelf);
		Assert.Empty(Items(hub));
	}

	[Fact]
	public void RejectRemoveAndBattleInviteSendRelationChanges()
	{
		World.SignIn();
		var room = World.ServiceRoom;
		var hub = BuildFriendsHub();
		var popup = BuildFriendPopup();
		World.Frames(1);
		// Two invites, so the refusal of the first can be checked against the second.
		room.Receive(FriendList(("ann", FriendStatus.Online), ("cid", FriendStatus.InviteFrom), ("dan", FriendStatus.InviteFrom)));
		World.Frames(2);

		// The rejected row goes, and the rows after it close up.
		Items(hub).Single(i => i.ConnectUserId == "cid").OnRejectClicked();
		var reject = room.Sent.Last();
		Assert.Equal(("pl_change_relation_answer", "r-cid", false), (reject.Type, reject.GetString(0), reject.GetBoolean(1)));
		World.Frames(1);
		// After the refusal the two remaining rows sit at x 0 and one cell width.
		Assert.Equal(new[] { 0f, hub.Grid.cellWidth }, Items(hub).Select(i => i.transform.localPosition.x));

		// Opening an invite row offers Accept, which answers yes.
		Items(hub).Single(i => i.ConnectUserId == "dan").gameObject.SendMessage("OpenMessage");
		Assert.True(popup.Popup.activeSelf);
		// For an invite row the popup has the title "Invite", an "Accept" button and the invite
		// icon. Its action answers yes with the row's key and closes the popup.
		Assert.Equal(("Invite", "Accept", "icon-invite"), (popup.Title.text, popup.ActionButton.text, popup.Preview.spriteName));
		popup.gameObject.SendMessage("OnActionButtonClick");
		var accept = room.Sent.Last();
		Assert.Equal(("pl_change_relation_answer", "r-dan", true), (accept.Type, accept.GetString(0), accept.GetBoolean(1)));
		Assert.False(popup.Popup.activeSelf);

		// Opening a friend and deleting removes the friend (action 1).
		Items(hub).Single(i => i.ConnectUserId == "ann").gameObject.SendMessage("OpenMessage");
		Assert.Equal(("Online", "More"), (popup.Title.text, popup.ActionButton.text));
		// Deleting the friend sends relation action 1 with the friend's id, and the list ends up
		// empty.
		popup.gameObject.SendMessage("DeleteFriend");
		var remove = room.Sent.Last();
		Assert.Equal(("pl_change_relation", "ann", 1u), (remove.Type, remove.GetString(0), remove.GetUInt(1)));
		World.Frames(1);
		Assert.Empty(Items(hub));

		// The battle HUD's invite asks the enemy for friendship (action 0) once.
		var hud = BuildHelmet("eve");
		hud.gameObject.SendMessage("OnInviteButtonClick");
		var invite = room.Sent.Last();
		// The battle HUD's invite sends relation action 0 with the enemy's id, then swaps the win
		// screen's invite button for its disabled copy.
		Assert.Equal(("pl_change_relation", "eve", 0u), (invite.Type, invite.GetString(0), invite.GetUInt(1)));
		Assert.False(hud.InviteButtonWin.activeSelf);
		Assert.True(hud.InviteButtonWinDeactivate.activeSelf);
	}

	// ---- inbox ----

	[Fact]
	public void BattleResultsReachTheInboxWhereTheyAreOpenedAndDeleted()
	{
		var player = World.SignIn();
		// Adding the message writer before the games end lets it store both results.
		World.Add<AddUserMessage>("AddUserMessage");
		World.Frames(1);
		EndGame(true);
		EndGame(false);
		// Both results go into a single stored object for the signed-in player: type 3 for the
		// win, then type 0 for the loss.
		var stored = BigDB.Tables["UserMessages"].Values.Single();
		Assert.Equal(player.ConnectUserId, stored.GetString("UserId"));
		Assert.Equal(new[] { 3, 0 }, Messages().Select(m => m.GetInt("Type")));

		var view = BuildInbox();
		World.Frames(2);
		var rows = InboxRows(view);
		Assert.Equal(new[] { "You win", "You lose" }, rows.Select(r => r.Name.text));
		// New messages are unopened, so both rows show the open marker.
		Assert.All(rows, r => Assert.True(r.IsOpen.gameObject.activeSelf));

		// After a delete the later row follows its message down the stored list.
		rows[0].OnDeleteMessage();
		World.Frames(2);
		rows[1].gameObject.SendMessage("OpenMessage");
		Assert.False(rows[1].IsOpen.gameObject.activeSelf);
		World.Frames(2);
		Assert.Equal(new[] { ("You lose", true) }, Messages().Select(m => (m.GetString("Name"), m.GetBool("Opened"))));
		Assert.Equal(new[] { "You lose" }, InboxRows(view).Select(r => r.Name.text));
	}

	[Fact]
	public void InboxFiltersRowsAndDeleteAllKeepsHiddenMessages()
	{
		World.SignIn();
		World.Add<AddUserMessage>("AddUserMessage");
		World.Frames(1);
		EndGame(true);
		EndGame(false);
		// A level-up message is added as already opened, so its row shows no open marker.
		BigDB.Tables["UserMessages"].Values.Single().GetArray("Messages").Add(new DatabaseObject().Set("Type", 1).Set("Name", "Level up").Set("Text", "").Set("Opened", true));
		var view = BuildInbox();
		World.Frames(2);
		var rows = InboxRows(view);
		Assert.False(rows[2].IsOpen.gameObject.activeSelf);

		// Wins and losses share the Win tab; All shows every row again.
		FilterTab(Filter.Win).OnRelease();
		Assert.Equal(new[] { true, true, false }, rows.Select(r => r.gameObject.activeSelf));
		FilterTab(Filter.Level).OnRelease();
		Assert.Equal(new[] { false, false, true }, rows.Select(r => r.gameObject.activeSelf));
		FilterTab(Filter.All).OnRelease();
		Assert.All(rows, r => Assert.True(r.gameObject.activeSelf));

		FilterTab(Filter.Win).OnRelease();
		// Delete-all under the Win filter removes only the visible rows and keeps the hidden
		// level-up message. Deleting that row afterwards empties the store.
		view.gameObject.SendMessage("DeleteAllMessages");
		World.Frames(2);
		Assert.Equal(new[] { "Level up" }, Messages().Select(m => m.GetString("Name")));
		rows[2].OnDeleteMessage();
		World.Frames(2);
		Assert.Empty(Messages());
	}

	// ---- leaderboards and profiles ----

	[Fact]
	public void LeaderboardPanelsListLeagueTopPlayersAndFriends()
	{
		var player = World.SignIn();
		var me = player.ConnectUserId;
		// The league date is three days ahead; a little time passes before the panel reads it, so
		// the time left shows as "2d 23h".
		var date = DateTime.Now.AddDays(3);
		player.DbObject.Set("League", "steel").Set("LeagueDate", date).Set("LeagueGroup", 2);
		var db = new BigDB(null);
		db.CreateObject("Leagues", "steel", new DatabaseObject().Set("Name", "Steel League Gold"), null);
		// Bob is in the same league but group 3, so only Ann and the player appear on the league
		// board.
		Score(db, me, "Me", 1200, "steel", date, 2);
		Score(db, "ann", "Ann", 1500, "steel", date, 2);
		Score(db, "bob", "Bob", 1800, "steel", date, 3);
		// Of the two friendship rows, only Bob's (status 0) appears in the friends ranking.
		db.CreateObject("Friends", null, new DatabaseObject().Set("FromPlayerID", "bob").Set("ToPlayerID", me).Set("Status", 0), null);
		db.CreateObject("Friends", null, new DatabaseObject().Set("FromPlayerID", "ann").Set("ToPlayerID", me).Set("Status", 1), null);

		var handler = World.Add<LeaderboardHandler>("Leaderboard");
		var leagues = Panel<LeaguesPanel>(handler);
		var top = Panel<TopPlayersPanel>(handler);
		var friends = Panel<FriendsRankPanel>(handler);

		handler.gameObject.SendMessage("OnLeague");
		World.Frames(3);
		// Only the chosen panel is active, in the order the panels were added.
		Assert.Equal(new[] { true, false, false }, handler.Panels.Select(p => p.activeSelf));
		Assert.Equal(new[] { "1 Ann 1500", "2 Me 1200" }, LeaderRows(leagues.ScrollListGrid));
		// The second row, the player's own, has its highlight background on.
		Assert.True(leagues.ScrollListGrid.GetChild(1).GetComponent<LeaderboardPlayerItem>().PlayerBackground.activeSelf);
		// The stored name "Steel League Gold" is shown as "Steel League" after the localized
		// prefix, with "Gold" as the type.
		Assert.Equal(StringLocalization.Instance.Get("Han-LeaderBoard-CurrentLeague") + "Steel League", leagues.Name.text);
		Assert.Equal("Gold", leagues.TypeLeague.text);
		Assert.Equal("2d 23h", leagues.TimeLeft.text);
		Assert.False(leagues.Loading.activeSelf);

		handler.gameObject.SendMessage("OnTopPlayers");
		World.Frames(3);
		// The top-players board lists everyone by rank, ignoring league group.
		Assert.Equal(new[] { "1 Bob 1800", "2 Ann 1500", "3 Me 1200" }, LeaderRows(top.ScrollListGrid));

		handler.gameObject.SendMessage("OnFriends");
		World.Frames(3);
		Assert.Equal(new[] { false, false, true }, handler.Panels.Select(p => p.activeSelf));
		var row = friends.ScrollListGrid.GetChild(0).GetComponent<FriendRankItem>();
		Assert.Equal(1, friends.ScrollListGrid.childCount);
		Assert.Equal(("Bob", "1800"), (row.NameLabel.text, row.RankLabel.text));
	}

	[Fact]
	public void LeaguesPanelWithoutALeagueShowsDashes()
	{
		World.SignIn();
		var handler = World.Add<LeaderboardHandler>("Leaderboard");
		var leagues = Panel<LeaguesPanel>(handler);
		handler.gameObject.SendMessage("OnLeague");
		// With no league set, all four league labels read "-" and no rows are made.
		Assert.Equal(new[] { "-", "-", "-", "-" }, new[] { leagues.Name.text, leagues.TypeLeague.text, leagues.Date.text, leagues.TimeLeft.text });
		Assert.Equal(0, leagues.ScrollListGrid.childCount);
	}

	[Fact]
	public void PlayerProfileShowsStatisticsAndEditsTheName()
	{
		var player = World.SignIn();
		// The shown battles are wins plus losses: 7 + 3 = 10. The rating is the player's rank.
		new BigDB(null).CreateObject("PlayerStatistics", player.ConnectUserId, new DatabaseObject().Set("Wins", 7u).Set("LoseCount", 3u), null);
		BuildProfile(out var playerProfile, out var enemyProfile);
		var shownName = World.Add<PlayerName>("PlayerName");
		shownName.UserName = Label(shownName, "Label");
		var button = World.Add<ProfileButton>("ProfileButton");
		World.Frames(1);

		button.SendMessage("OnClick");
		World.Frames(3);
		Assert.True(playerProfile.gameObject.activeSelf);
		Assert.False(enemyProfile.gameObject.activeSelf);
		Assert.Equal(new[] { "7", "3", "10", player.Rank.ToString() }, new[] { playerProfile.Wins.text, playerProfile.Loses.text, playerProfile.Battles.text, playerProfile.Rating.text });
		Assert.Equal(player.CurrentMechContext.Body.Name, playerProfile.Mech.text);

		playerProfile.OnEditName();
		World.Frames(1);
		Assert.True(playerProfile.NameEdit.gameObject.activeSelf);
		// Control characters are refused while typing.
		var validator = playerProfile.NameEdit.validator;
		// The validator returns the character for 'a' and '\0' for newline and tab, which refuses
		// them.
		Assert.Equal(('a', '\0', '\0'), (validator("", 'a'), validator("", '\n'), validator("", '\t')));
		playerProfile.NameEdit.text = "Jo";
		// "Jo" is refused: the editor stays open and the name is unchanged.
		playerProfile.OnEditOk();
		Assert.True(playerProfile.NameEdit.gameObject.activeSelf);
		Assert.NotEqual("Jo", player.UserName);

		playerProfile.NameEdit.text = "Jolly";
		playerProfile.OnEditOk();
		Assert.False(playerProfile.NameEdit.gameObject.activeSelf);
		// "Jolly" is taken. It reaches the player, the profile label, the separate name label and
		// the stored player object.
		Assert.Equal(("Jolly", "Jolly", "Jolly"), (player.UserName, playerProfile.Name.text, shownName.UserName.text));
		Assert.Equal("Jolly", World.Stored(player).GetString("UserName"));
	}

	[Fact]
	public void EnemyProfileShowsAPlayerFromTheDatabaseAndABotFromTheRoom()
	{
		var player = World.SignIn();
		var db = new BigDB(null);
		// Mechs is an array of arrays; "mech1" is the first entry of the first one, and its body
		// name is shown.
		var mechs = new DatabaseArray().Add(new DatabaseArray().Add("mech1"));
		db.CreateObject("PlayerObjects", "ann", new DatabaseObject().Set("UserName", "Ann").Set("Rank", 1500).Set("Mechs", mechs), null);
		db.CreateObject("PlayerStatistics", "ann", new DatabaseObject().Set("Wins", 4u).Set("LoseCount", 6u), null);
		BuildProfile(out _, out var enemyProfile);
		var button = World.Add<ProfileButton>("EnemyButton");
		button.Player = false;
		button.PlayerUserId = "ann";
		World.Frames(1);

		button.SendMessage("OnClick");
		World.Frames(3);
		Assert.True(enemyProfile.gameObject.activeSelf);
		// Ann's battles are 4 + 6 = 10, and her rating is her stored rank.
		Assert.Equal(new[] { "Ann", MechConstructor.Instance.GetContext("mech1").Body.Name, "4", "6", "10", "1500" },
			new[] { enemyProfile.Name.text, enemyProfile.Mech.text, enemyProfile.Wins.text, enemyProfile.Loses.text, enemyProfile.Battles.text, enemyProfile.Rating.text });

		// A bot has no player object: its name and mech come from the level room, its statistics are made up once and kept.
		PlayerIONetwork.Instance.LevelRoom.AddPlayer("simplebot1-x");
		var bot = PlayerIONetwork.Instance.LevelRoom.Players.Single();
		button.PlayerUserId = bot.ConnectUserId;
		button.SendMessage("OnClick");
		World.Frames(3);
		Assert.Equal((bot.UserName, bot.CurrentMechContext.Body.Name, player.Rank.ToString()), (enemyProfile.Name.text, enemyProfile.Mech.text, enemyProfile.Rating.text));
		int wins = int.Parse(enemyProfile.Wins.text);
		// A bot's wins are made up between 150 and 999. Its rating shows the player's own rank.
		Assert.InRange(wins, 150, 999);
		button.SendMessage("OnClick");
		World.Frames(3);
		// A second open shows the same wins, so the value is kept after it is first made.
		Assert.Equal(wins.ToString(), enemyProfile.Wins.text);
	}

	// ---- Facebook invites and shares ----

	[Fact]
	public void FacebookInvitesAndSharesFallBackToTheRefusedSignIn()
	{
		World.SignIn();
		var popupObject = new GameObject("InviteFriendsPopup");
		popupObject.SetActive(false);
		var invite = popupObject.AddComponent<InviteFriendsPopup>();
		invite.Grid = Child<UIGrid>(popupObject, "Grid");
		invite.Loading = new GameObject("Loading");
		invite.Loading.SetActive(false);
		invite.ItemPrefab = World.Prefab("InviteFriendItem");
		popupObject.SetActive(true);
		invite.OnInvite();
		// With the Facebook sign-in not done, the invite popup hides its loading sign and adds no
		// rows.
		Assert.False(invite.Loading.activeSelf);
		Assert.Equal(0, invite.Grid.transform.childCount);

		// The win and level-up shares go to the Facebook sign-in, which the next start tries and is refused.
		var win = new GameObject("WinPopup");
		win.SetActive(false);
		win.AddComponent<WinPopup>();
		win.AddComponent<FacebookLoggingIn>();
		win.SendMessage("FacebookShare");
		// A share stores the Facebook-link sign-in type and loads the first scene.
		Assert.Equal((int)TypeOfAuthentication.FacebookLink, PlayerPrefs.GetInt("authType"));
		Assert.Equal("FirstScene", Application.loadedLevelName);
		// After a restart that sign-in is refused and the client lands in the disconnected scene.
		// The level-up post then goes the same way.
		World.Restart();
		Assert.Equal("Disconnected", Application.loadedLevelName);
		var levelUp = new GameObject("LevelUpPopup");
		levelUp.SetActive(false);
		levelUp.AddComponent<LevelUpPopup>();
		levelUp.AddComponent<FacebookLoggingIn>();
		levelUp.SendMessage("OnPostToFacebook");
		Assert.Equal("FirstScene", Application.loadedLevelName);
	}

	// ---- scene builders ----

	private static T Child<T>(GameObject parent, string name) where T : Component
	{
		// Adds the component to a new child made by the world helper, so one call gives a named
		// child with its component.
		return World.Child(parent, name).AddComponent<T>();
	}

	private static UILabel Label(Component owner, string name)
	{
		return Child<UILabel>(owner.gameObject, name);
	}

	private static GameObject FriendRow(string name)
	{
		// The prefab's name becomes the row's object name plus "(Clone)", which `Rows` shows.
		var row = World.Prefab(name);
		var item = row.AddComponent<FriendItem>();
		item.Caption = Child<UILabel>(row, "Caption");
		item.CaptionValue = Child<UILabel>(row, "CaptionValue");
		item.Description = Child<UILabel>(row, "Description");
		item.PlayerImage = Child<ProfileImage>(row, "Avatar");
		// Avatars on friend rows are for other players, not the signed-in one.
		item.PlayerImage.Player = false;
		return row;
	}

	private static FriendsHub BuildFriendsHub()
	{
		var go = new GameObject("FriendsHub");
		go.SetActive(false);
		var hub = go.AddComponent<FriendsHub>();
		hub.Grid = Child<UIGrid>(go, "Grid");
		hub.ScrollList = Child<UIPanelNG>(go, "ScrollList");
		hub.Text = new GameObject("Text");
		hub.ConfirmationPrefab = FriendRow("Confirmation");
		hub.InvitationPrefab = FriendRow("Invitation");
		hub.OnlinePrefab = FriendRow("Online");
		hub.OfflinePrefab = FriendRow("Offline");
		// The hub's Facebook sign-in sits on the hub object itself.
		hub.FacebookLI = go.AddComponent<FacebookLoggingIn>();
		go.SetActive(true);
		return hub;
	}

	private static FriendsHubPopupButtonHandler BuildFriendPopup()
	{
		// The popup starts hidden; opening a row is expected to show it.
		var handler = World.Add<FriendsHubPopupButtonHandler>("FriendsHubPopup");
		handler.Popup = new GameObject("Popup");
		handler.Popup.SetActive(false);
		handler.Preview = Child<UIMultiSprite>(handler.Popup, "Preview");
		handler.Title = Child<UILabel>(handler.Popup, "Title");
		handler.Name = Child<UILabel>(handler.Popup, "Name");
		handler.Text = Child<UILabel>(handler.Popup, "Text");
		handler.ActionButton = Child<UILabel>(handler.Popup, "ActionButton");
		return handler;
	}

	private static HelmetButtonHandler BuildHelmet(string enemyId)
	{
		var go = new GameObject("HelmetButtonHandler");
		// Activated only after the enemy's id is set, so the invite button can find whom to ask.
		go.SetActive(false);
		var hud = go.AddComponent<HelmetButtonHandler>();
		hud.HardCurrency = Child<UILabel>(go, "HardCurrency");
		hud.InviteButtonEndGame = new GameObject("InviteEndGame");
		hud.InviteButtonLose = new GameObject("InviteLose");
		hud.InviteButtonWin = new GameObject("InviteWin");
		hud.InviteButtonEndGameDeactivate = new GameObject("InviteEndGameOff");
		hud.InviteButtonLoseDeactivate = new GameObject("InviteLoseOff");
		hud.InviteButtonWinDeactivate = new GameObject("InviteWinOff");
		var field = new GameObject("BattleField");
		field.SetActive(false);
		hud.BattleField = field.AddComponent<BattleField>();
		hud.BattleField.Enemy = Child<BattlePlayer>(field, "Enemy");
		hud.BattleField.Enemy.PlayerID = enemyId;
		go.SetActive(true);
		return hud;
	}

	private static Message FriendList(params (string id, FriendStatus status)[] friends)
	{
		var message = Message.Create("pl_friend_list");
		foreach (var friend in friends)
		{
			// Each entry adds three values: id, status number and the key "r-" plus the id, which
			// relation answers use.
			message.Add(friend.id, (int)friend.status, "r-" + friend.id);
		}
		return message;
	}

	private static FriendItem[] Items(FriendsHub hub)
	{
		// Children without a `FriendItem` are skipped, so only friend rows are returned, in child
		// order.
		return Enumerable.Range(0, hub.Grid.transform.childCount).Select(i => hub.Grid.transform.GetChild(i).GetComponent<FriendItem>())
			.Where(i => i != null).ToArray();
	}

	private static string[] Rows(FriendsHub hub)
	{
		return Items(hub).Select(i => i.ConnectUserId + " " + i.gameObject.name).ToArray();
	}

	private static FilterMessageItem FilterTab(Filter filter)
	{
		// A new tab object per call; releasing it applies `filter` to whichever list is built.
		var tab = World.Add<FilterMessageItem>("Filter" + filter);
		tab.FilterItem = filter;
		return tab;
	}

	private static void EndGame(bool win)
	{
		// The result is passed straight to the end-game action; the win flag is the fourth value.
		new EndMessageAction().UpdateAction(Message.Create(MessagesID.Endgame, 90f, 20u, 0.5f, win, 150u, "Eve", 3u, 1000));
		World.Frames(1);
	}

	private static DatabaseObject[] Messages()
	{
		// Requires exactly one stored message object; an empty stored list gives an empty array.
		return BigDB.Tables["UserMessages"].Values.Single().GetArray("Messages").Cast<DatabaseObject>().ToArray();
	}

	private static MessagesListView BuildInbox()
	{
		// The inbox is given an info-hub popup handler with a bare popup object.
		World.Add<InfoHubPopupButtonHandler>("InfoHubPopup").Popup = new GameObject("Popup");
		var go = new GameObject("MessagesListView");
		go.SetActive(false);
		var view = go.AddComponent<MessagesListView>();
		view.Grid = Child<UIGrid>(go, "Grid");
		view.ScrollList = Child<UIPanelNG>(go, "ScrollList");
		// Four row prefabs, one for each index 0 to 3, each with a name, a text and an open-marker
		// sprite.
		view.Prefab = Enumerable.Range(0, 4).Select(type =>
		{
			var row = World.Prefab("Message" + type);
			var item = row.AddComponent<MessagesListItem>();
			item.Name = Child<UILabel>(row, "Name");
			item.Text = Child<UILabel>(row, "Text");
			item.IsOpen = Child<UISprite>(row, "Eye");
			return row;
		}).ToList();
		go.SetActive(true);
		return view;
	}

	private static MessagesListItem[] InboxRows(MessagesListView view)
	{
		// Inactive rows are included, so rows hidden by a filter can still be checked and deleted.
		return view.Grid.GetComponentsInChildren<MessagesListItem>(true);
	}

	private static void Score(BigDB db, string id, string name, int rank, string league, DateTime date, int group)
	{
		db.CreateObject("Leaderboard", null, new DatabaseObject().Set("UserID", id).Set("UserName", name).Set("Rank", rank).Set("Level", 5u)
			.Set("League", league).Set("LeagueDate", date).Set("LeagueGroup", group), null);
	}

	/// <summary>A leaderboard tab: the panel with its grid, loading sign, row prefab and (leagues) labels, off until chosen.</summary>
	private static T Panel<T>(LeaderboardHandler handler) where T : MonoBehaviour
	{
		// Built inactive under the handler, and shown only once the handler picks this panel.
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.parent = handler.transform;
		var panel = go.AddComponent<T>();
		var row = World.Prefab("Row");
		row.AddComponent<UIDragPanelContents>();
		// The friends panel gets friend-rank rows; the other panels get numbered rows with a
		// highlight and a player background.
		if (panel is FriendsRankPanel)
		{
			var item = row.AddComponent<FriendRankItem>();
			item.NameLabel = Label(item, "Name");
			item.RankLabel = Label(item, "Rank");
			item.Lvl = Label(item, "Level");
			item.Avatar = Child<ProfileImage>(row, "Avatar");
			item.Avatar.Player = false;
		}
		else
		{
			var item = row.AddComponent<LeaderboardPlayerItem>();
			item.NumberLabel = Label(item, "Number");
			item.NameLabel = Label(item, "Name");
			item.RankLabel = Label(item, "Rank");
			item.Lvl = Label(item, "Level");
			item.sprite = new GameObject("Highlight");
			item.sprite.transform.parent = row.transform;
			item.PlayerBackground = new GameObject("PlayerBackground");
			item.PlayerBackground.transform.parent = row.transform;
		}
		var grid = Child<UIGrid>(go, "Grid").transform;
		var loading = new GameObject("Loading");
		loading.transform.parent = go.transform;
		// Set by name through reflection, so `T` must have public fields `ScrollListGrid`,
		// `ItemPrefab` and `Loading`; if one is missing, `GetField` returns null and the call
		// throws.
		typeof(T).GetField("ScrollListGrid").SetValue(panel, grid);
		typeof(T).GetField("ItemPrefab").SetValue(panel, row);
		typeof(T).GetField("Loading").SetValue(panel, loading);
		if (panel is LeaguesPanel p)
		{
			p.Name = Label(p, "Name");
			p.TypeLeague = Label(p, "Type");
			p.Date = Label(p, "Date");
			p.TimeLeft = Label(p, "TimeLeft");
		}
		// The order in which panels are added is the order of the active flags that the tests
		// compare.
		handler.Panels.Add(go);
		return panel;
	}

	private static string[] LeaderRows(Transform grid)
	{
		// Reads "number name rank" for each row; it needs `LeaderboardPlayerItem` rows, so it
		// cannot read the friends panel.
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<LeaderboardPlayerItem>())
			.Select(r => r.NumberLabel.text + " " + r.NameLabel.text + " " + r.RankLabel.text).ToArray();
	}

	private static Profile BuildProfile(out PlayerProfile playerProfile, out EnemyProfile enemyProfile)
	{
		var profile = World.Add<Profile>("Profile");
		var mine = new GameObject("PlayerProfile");
		mine.SetActive(false);
		playerProfile = mine.AddComponent<PlayerProfile>();
		// Each label field is filled by name with a child label of the same name; a field name
		// missing from the type throws.
		foreach (var field in new[] { "Name", "Mech", "Wins", "Loses", "Battles", "Awards", "Rating" })
		{
			typeof(PlayerProfile).GetField(field).SetValue(playerProfile, Label(playerProfile, field));
		}
		playerProfile.NameEdit = Child<UIInput>(mine, "NameEdit");
		// The name editor carries the name validator and starts hidden until editing begins.
		playerProfile.NameEdit.gameObject.AddComponent<ValidateNamePlayer>();
		playerProfile.NameEdit.gameObject.SetActive(false);
		playerProfile.EditButton = new GameObject("Edit");
		playerProfile.EditOkButton = new GameObject("EditOk");
		playerProfile.FacebookReward = new GameObject("FacebookReward");
		var theirs = new GameObject("EnemyProfile");
		theirs.SetActive(false);
		enemyProfile = theirs.AddComponent<EnemyProfile>();
		// The enemy profile's image is marked as not the player's own.
		theirs.AddComponent<ProfileImage>().Player = false;
		foreach (var field in new[] { "Name", "Mech", "Wins", "Loses", "Battles", "Awards", "Rating" })
		{
			typeof(EnemyProfile).GetField(field).SetValue(enemyProfile, Label(enemyProfile, field));
		}
		profile.PlayerProfile = mine;
		profile.EnemyProfile = theirs;
		return profile;
	}
}
