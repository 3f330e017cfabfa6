/*
 * Drives battles end to end against a fake server. Each test signs in, and most then leave the
 * hangar through PlayerIONetwork.GoToBattle or the training handler, build the BattleField scene
 * by hand, feed server messages into the FightRoom connection with Receive and step frames.
 * EnterBattle dresses the art the battle loads by path, leaves the hangar and builds the scene;
 * StartFight then answers both equipment requests and brings in the enemy, so most tests begin
 * mid-fight. Wire, Hud and Popup fill a component's empty public fields with child objects before
 * it wakes. Results are read from HUD widgets, recorded events, BigDB tables, PlayerPrefs and the
 * field's private _state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void OnlineBattleJoinsFightsAndEnds()
	{
		var player = World.SignIn();
		var connected = World.Record("playerConnected");
		var started = World.Record("gameStarted");
		Connection room;
		// StartFight hands back the FightRoom connection, so the test can read what was sent and
		// feed it messages.
		var field = StartFight(out room);

		Assert.Equal("fight-1", room.RoomId);
		Assert.Equal("False", room.RoomData["BotMode"]);
		Assert.Equal("1000", room.JoinData["Armor"]);
		Assert.Equal("1", room.JoinData["LeftWeaponType"]);
		Assert.Equal("25", room.JoinData["Version"]);
		var ids = new[] { player.ConnectUserId, "enemy-1" };
		// The player's own id comes first, then enemy-1 after it joins, both in the connection
		// events and in the equipment requests sent, whose first string is the user id.
		Assert.Equal(ids, connected.Select(a => ((PlayerConnectedEventArgs)a).ConnectUserID));
		Assert.Equal(ids, room.Sent.Where(m => m.Type == "pl_user_eq_rq").Select(m => m.GetString(0)));
		Assert.IsType<DirectControlBehavior>(field.Player.Behavior);
		Assert.IsType<RemoteControlBehavior>(field.Enemy.Behavior);
		Assert.NotNull(field.Player.Robot);
		Assert.NotNull(field.Enemy.Robot);
		Assert.IsType<FightBattleState>(State(field));
		// gameStarted is expected exactly once for the fight.
		Assert.Single(started);

		// A won end message; one frame later the field is expected in its end state.
		room.Receive(End(true));
		World.Frames(1);
		Assert.IsType<EndBattleState>(State(field));
	}

	[Fact]
	public void ServerMessagesReachTheHudAndTheEnemyRobot()
	{
		var player = World.SignIn();
		Connection room;
		StartFight(out room);
		// Recording starts after the fight is set up, so only sounds caused by the messages below
		// count.
		var sounds = World.Record("playSound");

		// Health is sent per user id, so the same message type fills the player's bar with 0.75
		// and the enemy's with 0.5.
		room.Receive(Message.Create("sv_health", player.ConnectUserId, 0.75f));
		room.Receive(Message.Create("sv_health", "enemy-1", 0.5f));
		room.Receive(Message.Create("sv_text_message", "first"));
		room.Receive(Message.Create("sv_text_message", "second"));
		// An enemy shot aimed at the player, which is expected to flash the HittingBack panel and
		// play the enemy machine-gun sound.
		room.Receive(new StartShootingMessage("enemy-1", player.ConnectUserId, 1).GetMessage());
		World.Frames(1);

		Assert.Equal(0.75f, Find<PlayerHealthProgressBar>().ProgressBar.sliderValue);
		Assert.True(Find<HittingBack>().Panel.alpha > 0);
		Assert.Equal(0.5f, Find<EnemyHealthProgressBar>().ProgressBar.sliderValue);
		// The two text messages fill the two labels that BuildBattleField gives TextMessanger, in
		// arrival order.
		Assert.Equal(new[] { "first", "second" }, Find<TextMessanger>().Labels.Select(l => l.text));
		Assert.Contains(sounds, s => ((SoundEventArgs)s).SoundEnum == (int)SoundType.EnemyMachineGunShoot);
	}

	/// <summary>
	/// Three cases: the room drops while the battle is still being set up, during the fight, or
	/// after the end message. Only the last stays on the BattleField, and the connection is marked
	/// failed exactly when no end came first.
	/// </summary>
	[Theory]
	[InlineData(false, false, "Hangar")]
	[InlineData(true, false, "Hangar")]
	[InlineData(true, true, "BattleField")]
	public void DroppedFightRoomGoesBackToTheHangarUntilTheEnd(bool fighting, bool ended, string level)
	{
		World.SignIn();
		var field = EnterBattle(() => { PlayerIONetwork.Instance.FightRoomId = "fight-1"; PlayerIONetwork.Instance.GoToBattle(); });
		// Without fighting, this is the room the test disconnects; StartFight reassigns the same
		// room.
		var room = World.Room("FightRoom");
		if (fighting)
		{
			StartFight(out room, field);
		}
		if (ended)
		{
			// The end here is a loss; after it, the drop is expected to leave the player on the
			// BattleField with no connection failure.
			room.Receive(End(false));
			World.Frames(1);
		}

		room.Disconnect();
		World.Frames(1);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(!ended, PlayerIONetwork.Instance.IsConnectionFailed);
	}

	[Fact]
	public void RetreatWhileTheBattleIsSettingUpGoesBackWithoutAConnectionFailure()
	{
		World.SignIn();
		EnterBattle(() => { PlayerIONetwork.Instance.FightRoomId = "fight-1"; PlayerIONetwork.Instance.GoToBattle(); });
		var popups = World.Record("showHangarPopup");
		// The retreat comes during setup, before any fight message; the game is expected to close
		// the room itself and ask for no hangar popup.
		EventDispatcher.Instance.Dispatch("retreatButtonClicked", new EventArgs());
		World.Frames(1);

		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.False(World.Room("FightRoom").Connected);
		Assert.Empty(popups);
	}

	[Fact]
	public void ARefusedFightRoomJoinGoesBackToTheHangarWithTheConnectionFailure()
	{
		World.SignIn();
		// The fight room is put on the refused list before entering, so the join fails; after one
		// frame the player is expected back in the hangar with the failure flag set and the room
		// id cleared.
		Multiplayer.Refused.Add("FightRoom");
		EnterBattle(() => { PlayerIONetwork.Instance.FightRoomId = "fight-1"; PlayerIONetwork.Instance.GoToBattle(); });
		World.Frames(1);

		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.True(PlayerIONetwork.Instance.IsConnectionFailed);
		Assert.Null(PlayerIONetwork.Instance.FightRoomId);
	}

	[Fact]
	public void EachWeaponOnTheFieldAnswersOnlyItsOwnHits()
	{
		World.SignIn();
		Connection room;
		// With left 1 and right 2, the test expects slot 0 to hold a cannon and the right weapon
		// to be a rocket launcher, on each robot.
		var field = StartFight(out room, null, 1, 2);
		var sounds = World.Record("playSound");

		// The player's cannon hit sparks once, not again on the enemy's cannon in the same slot.
		var cannon = ((DirectControlBehavior)field.Player.Behavior).WeaponManager.GetWeaponInSlot(0);
		EventDispatcher.Instance.Dispatch("playerCannonHit", new PlayerCannonHitEventArgs { Weapon = (CannonGameWeapon)cannon });
		// Assert.Single fails on no match as well as on two.
		Assert.Single(sounds, s => ((SoundEventArgs)s).SoundEnum == 3);

		// The enemy's launcher leaves the player's rocket to the launcher that fired it.
		var rocket = World.Add<MissleProjectile>("Rocket");
		rocket.Weapon = field.Player.RightWeaponTransform.GetComponent<RocketLauncherWeapon>();
		// OnHit is called straight on the enemy's launcher, with no event dispatched, so the check
		// covers that launcher alone.
		field.Enemy.RightWeaponTransform.GetComponent<RocketLauncherWeapon>().OnHit(new PlayerRocketHitEventArgs { Projectile = rocket });
		Assert.DoesNotContain(sounds, s => ((SoundEventArgs)s).SoundEnum == (int)SoundType.RocketHit);
	}

	[Fact]
	public void ARobotTurningEitherWayBlendsInItsTurnClip()
	{
		World.SignIn();
		Connection room;
		// The enemy's robot, driven remotely, is used; its MechAnimation is found among the
		// robot's children.
		var legs = StartFight(out room).Enemy.Robot.GetComponentInChildren<MechAnimation>();
		foreach (var yaw in new[] { -1f, 1f })
		{
			// Yaw -1 and then 1: after one frame at each, the turn clip's weight is expected
			// between 0.5 and 1.
			legs.Rigid.angularVelocity = new Vector3(0, yaw, 0);
			World.Frames(1);
			Assert.InRange(legs.animation["turn"].weight, 0.5f, 1f);
		}
	}

	[Fact]
	public void BotFightAnswersTheServerWithTheBotsEquipment()
	{
		var player = World.SignIn();
		// The bot's equipment is set before entering, so the game has it when the server asks for
		// it later.
		player.Bot = new Assets.Scripts.Network.SyncPlayer("bot-1");
		player.Bot.SetEquipment(new UserEquipmentResponseMessage(Equipment("bot-1")));
		// IsBot, set before leaving the hangar, marks the room as a bot fight, and the game is
		// expected to clear the flag once the room is made.
		PlayerIONetwork.Instance.IsBot = true;
		EnterBattle(() => { PlayerIONetwork.Instance.FightRoomId = "fight-1"; PlayerIONetwork.Instance.GoToBattle(); });
		var room = World.Room("FightRoom");
		Assert.Equal("True", room.RoomData["BotMode"]);
		Assert.False(PlayerIONetwork.Instance.IsBot);

		room.Receive(Message.Create("bt_request_bot_equipment"));
		World.Frames(1);
		// The last sent message is read back as an equipment response, and it must carry the bot's
		// id and mech, not the player's.
		var answer = new UserEquipmentResponseMessage(room.Sent.Last());
		Assert.Equal("bot-1", answer.ConnectUserId);
		Assert.Equal("mech1", answer.MechId);
	}

	[Fact]
	public void TrainingFightsTheLocalBotDownToZero()
	{
		World.SignIn();
		var train = World.Add<TrainHandler>("Train");
		// OnFreeTrain takes the place of GoToBattle as the way out of the hangar.
		var field = EnterBattle(train.OnFreeTrain);

		// The network's IsTrain is expected off and no FightRoom made, while the field holds
		// IsTrain.
		Assert.False(PlayerIONetwork.Instance.IsTrain);
		Assert.Null(World.Room("FightRoom"));
		Assert.True(field.IsTrain);
		Assert.IsType<FightBattleState>(State(field));
		var range = Find<ShootingRange>();
		Assert.True(range.Panel.activeSelf);
		Assert.False(range.TopHud.activeSelf);

		var bot = (LocalControlBehavior)field.Enemy.Behavior;
		// One bullet from the player's left machine gun is dispatched again and again as a hit.
		var bullet = World.Add<MachineGunBullet>("Bullet");
		bullet.Weapon = field.Player.LeftWeaponTransform.GetComponent<MachineGunWeapon>();
		int hits = 0;
		// The loop stops at 1000 hits, so a bot that never falls fails the range check below
		// instead of hanging the test; the lower bound of 2 means a single hit must not finish the
		// bot.
		while (bot.Health > 0 && hits < 1000)
		{
			EventDispatcher.Instance.Dispatch("projectileHit", new ProjectileHitEventArgs { Projectile = bullet });
			hits++;
		}
		Assert.InRange(hits, 2, 999);
		Assert.Equal(0f, Find<HealthArrow>().SlideBar.sliderValue);

		// OnSettigs is expected to restore the bot to full health, 1.
		range.OnSettigs();
		Assert.Equal(1f, bot.Health);
		// No frame is run here, so the retreat is expected to load the hangar at once.
		EventDispatcher.Instance.Dispatch("retreatButtonClicked", EventArgs.Empty);
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void WonBattleShowsRewardsAndStreakAndSavesTheAchievement()
	{
		var player = World.SignIn();
		// Two achievement rules, each with a value of 1, one on win count and one on win streak,
		// both expected to be met by this win.
		new BigDB(null).CreateObject("AchievementRules", "first-win", new DatabaseObject().Set("type", "WinCount").Set("value", "1"), null);
		new BigDB(null).CreateObject("AchievementRules", "first-streak", new DatabaseObject().Set("type", "WinStreak").Set("value", "1"), null);
		// PlayerPrefs holds a streak of 1 before the fight.
		PlayerPrefs.SetInt("WinStreak", 1);
		Connection room;
		var field = StartFight(out room);
		var hud = field.GetComponent<HelmetButtonHandler>();

		room.Receive(End(true));
		World.Frames(1);
		// One frame after the end the battle interface is hidden, and 160 more frames pass before
		// the end panel shows the 300 credits and 120 experience from the end message.
		Assert.False(hud.Interface.activeSelf);
		World.Frames(160);
		Assert.True(hud.EndGameWinPanel.gameObject.activeSelf);
		Assert.Equal("300", hud.EndGameWinPanel.CreditsReward.text);
		Assert.Equal("120", hud.EndGameWinPanel.ExperienceReward.text);

		// ShowWinPopup swaps the end panel for the win popup.
		hud.SendMessage("ShowWinPopup");
		Assert.False(hud.EndGameWinPanel.gameObject.activeSelf);
		Assert.True(hud.WinPanel.gameObject.activeSelf);
		// The streak shown is 2: the 1 in PlayerPrefs plus this win.
		Assert.Equal("2", hud.WinPanel.CurrentInARow.text);
		Assert.Equal("enemy", hud.WinPanel.EnemyName.text);

		var stats = BigDB.Tables["PlayerStatistics"][player.ConnectUserId];
		// In the database, wins and streak are both 1, while the popup's 2 followed the
		// PlayerPrefs count.
		Assert.Equal(1u, stats.GetUInt("Wins"));
		Assert.Equal(1u, stats.GetUInt("WinStreak"));
		Assert.True(BigDB.Tables["Achievements"][player.ConnectUserId].GetBool("first-win"));
		Assert.True(BigDB.Tables["Achievements"][player.ConnectUserId].GetBool("first-streak"));
	}

	[Fact]
	public void LostBattleShowsTheLosePopupAndEndsTheStreak()
	{
		var player = World.SignIn();
		// The saved streak of 4 is expected to drop to 0 on the loss.
		new BigDB(null).CreateObject("PlayerStatistics", player.ConnectUserId, new DatabaseObject().Set("WinStreak", 4u), null);
		Connection room;
		var field = StartFight(out room);
		var hud = field.GetComponent<HelmetButtonHandler>();

		room.Receive(End(false));
		World.Frames(160);
		Assert.True(hud.LosePanel.gameObject.activeSelf);
		Assert.False(hud.EndGameWinPanel.gameObject.activeSelf);
		Assert.Equal("300", hud.LosePanel.CreditsReward.text);
		// The enemy level 3 from the end message is shown as "Level 3".
		Assert.Equal("Level 3", hud.LosePanel.EnemyLevel.text);

		var stats = BigDB.Tables["PlayerStatistics"][player.ConnectUserId];
		Assert.Equal(0u, stats.GetUInt("WinStreak"));
		Assert.Equal(1u, stats.GetUInt("LoseCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("LoseStreak"));
	}

	/// <summary>
	/// Each case sets the streak before this win to streak - 1 and lists the award icons expected.
	/// The soft currency event must carry 30 for each earlier win: streak 5 gives 30 × 4 = 120, and
	/// streak 1 earns no award and sends no event.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2, WinStreakAwardType.SoftCurrencyMultiplier, WinStreakAwardType.ExpMultiplier)]
	[InlineData(5, WinStreakAwardType.SoftCurrencyMultiplier, WinStreakAwardType.ExpMultiplier, WinStreakAwardType.PowerUp)]
	[InlineData(10, WinStreakAwardType.SoftCurrencyMultiplier, WinStreakAwardType.ExpMultiplier, WinStreakAwardType.PowerUp, WinStreakAwardType.HardCurrency)]
	public void WinStreakEarnsItsAwards(int streak, params WinStreakAwardType[] expected)
	{
		var player = World.SignIn();
		PlayerPrefs.SetInt("WinStreak", streak - 1);
		var popup = Popup<WinPopup>("WinPopup");
		// Popup leaves the holder hidden, so it is switched on before Init.
		popup.gameObject.SetActive(true);
		var added = World.Record("endPopupSoftCurrencyAdd");

		// The values are the same ones the end message built by End carries ("enemy", 3, 300, 120,
		// 1200), plus the signed-in player.
		popup.Init("enemy", 3, 300, 120, 1200, player);

		var shown = popup.GetComponentsInChildren<AwardValue>().Select(a => a.Type);
		// Both sides are sorted, so the order in which the icons are found does not matter.
		Assert.Equal(expected.OrderBy(t => t), shown.OrderBy(t => t));
		Assert.Equal(expected.Length > 0 ? new[] { 30 * (streak - 1) } : new int[0], added.Select(a => ((EndPopupValueChangeEventArgs)a).Value));
		// A PowerUp award is expected to add exactly one power-up to the player's counts.
		Assert.Equal(expected.Contains(WinStreakAwardType.PowerUp) ? 1 : 0, player.PowerUpsCounts.Values.Sum());
	}

	private static T Find<T>() where T : Component
	{
		// Single() throws unless exactly one object of T exists, so a second HUD widget of the
		// same type fails the test here.
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).Single();
	}

	private static object State(BattleField field)
	{
		// Reads BattleField's private _state by reflection; if the field is renamed, GetField
		// gives null and GetValue throws.
		return typeof(BattleField).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(field);
	}

	private static Message Equipment(string userId, int left = 0, int right = 0)
	{
		// The bot test reads "mech1" back as the MechId; left and right go in as the seventh and
		// eighth values, and the other entries are fixed.
		return Message.Create("pl_user_eq_rp", userId, "name", "mech1", "oldrusty", 0u, 1u, left, right, 0u, 0u, 0u, 0u, 0u, 0u);
	}

	private static Message End(bool isWin)
	{
		// The tests read 120 as experience, 300 as credits, "enemy" as the enemy name and 3 as the
		// enemy level; isWin picks a win or a loss.
		return Message.Create("sv_endgassme", 95f, 120u, 0.4f, isWin, 300u, "enemy", 3u, 1200);
	}

	/// <summary>Leaves the Hangar for the battle as the game does, then builds the BattleField scene.</summary>
	private static BattleField EnterBattle(Action leave)
	{
		// Art is dressed before leaving the hangar, since the battle loads it by path and the
		// Resources stub returns the same object for each load of a path.
		DressArt();
		leave();
		// One frame runs after leaving and before the scene is built, and one more after it.
		World.Frames(1);
		var field = BuildBattleField();
		World.Frames(1);
		return field;
	}

	/// <summary>An online battle to the fight: the server answers both equipment requests, both robots armed alike, and brings the enemy.</summary>
	private static BattleField StartFight(out Connection room, BattleField field = null, int left = 0, int right = 0)
	{
		// Given a field, the hangar is not left again; otherwise the default online route with
		// room id fight-1 is taken.
		field = field ?? EnterBattle(() => { PlayerIONetwork.Instance.FightRoomId = "fight-1"; PlayerIONetwork.Instance.GoToBattle(); });
		room = World.Room("FightRoom");
		// The player's own equipment answer comes first, then the enemy joins, and after a frame
		// its equipment arrives, matching the order of requests the first test expects.
		room.Receive(Equipment(PlayerIONetwork.Instance.Player.ConnectUserId, left, right));
		room.Receive(Message.Create("pl_jnd", "enemy-1"));
		World.Frames(1);
		room.Receive(Equipment("enemy-1", left, right));
		World.Frames(1);
		return field;
	}

	// The art the battle loads by path: what the blank placeholder models and the weapon prefabs would carry.
	private static void DressArt()
	{
		World.DressRobots();
		var weapon = WeaponArt<MachineGunWeapon>("Weapons/machine-gun");
		var gun = weapon.gameObject;
		weapon.Muzzle = World.Child(gun, "Muzzle");
		weapon.Muzzle.AddComponent<Light>();
		weapon.Muzzle.AddComponent<animateMuzzleFlash>();
		weapon.Sparks = World.Child(gun, "Sparks");
		weapon.Bullet = World.Child(gun, "Bullet");
		weapon.Bullet.AddComponent<MachineGunBullet>();
		// The bullet template stays inactive.
		weapon.Bullet.SetActive(false);
		var cannon = WeaponArt<CannonWeapon>("Weapons/cannon");
		cannon.Sparks = World.Child(cannon.gameObject, "Sparks");
		var launcher = WeaponArt<RocketLauncherWeapon>("Weapons/rocket-launcher");
		launcher.Explosion = World.Child(launcher.gameObject, "Explosion");
	}

	// A weapon prefab with its scene-side weapon, its sound source and the hand connectors it is mounted by.
	private static T WeaponArt<T>(string path) where T : Weapon
	{
		// Resources.Load finds Resources/<path>.* beside the test assembly; with no such file it
		// gives null and the next line throws. Each later load of the path gets this same object,
		// now carrying the weapon.
		var art = (GameObject)Resources.Load(path, typeof(GameObject));
		var weapon = art.AddComponent<T>();
		art.AddComponent<AudioSource>();
		World.Child(art, "LeftHandConnector");
		World.Child(art, "RightHandConnector");
		return weapon;
	}

	/// <summary>The BattleField scene: the field with its player prefab, camera and HUD, the near area and the enemy shield.</summary>
	private static BattleField BuildBattleField()
	{
		Hud<ShootingRange>();
		Hud<HealthArrow>();
		Hud<HittingBack>();
		Hud<PlayerHealthProgressBar>();
		Hud<EnemyHealthProgressBar>();
		var text = Hud<TextMessanger>();
		// TextMessanger gets two labels, one on its own object and one on a child, which the two
		// text messages in the HUD test fill.
		text.Labels = new List<UILabel> { text.gameObject.AddComponent<UILabel>(), World.Child(text.gameObject, "Line").AddComponent<UILabel>() };
		var root = new GameObject("BattleField");
		// The root stays inactive until every field and the HUD handler are set, then is switched
		// on last so its components wake fully wired.
		root.SetActive(false);
		var field = root.AddComponent<BattleField>();
		root.AddComponent<AudioSource>();
		field.Camera = World.Add<Camera>("Main Camera");
		field.Camera.tag = "MainCamera";
		field.PlayerPosition = new GameObject("PlayerPosition").transform;
		field.RobotPosition = new GameObject("RobotPosition").transform;
		field.LeftCockpitSprite = World.Add<UIMultiSprite>("LeftCockpit");
		field.RightCockpitSprite = World.Add<UIMultiSprite>("RightCockpit");
		field.Detonator = new GameObject("Detonator");
		field.Darkness = World.Add<UIPanelNG>("Darkness");
		field.Compass = new GameObject("Compass");
		// Made only to exist in the scene; nothing here keeps a reference to them.
		new GameObject("NearArea");
		new GameObject("EnemyShield").tag = "EnemyShield";
		World.Add<ObjectPoolSpawner>("ObjectPoolSpawner");
		root.AddComponent<StatisticsBattle>();

		var hud = root.AddComponent<HelmetButtonHandler>();
		hud.BattleField = field;
		hud.WinPanel = Popup<WinPopup>("WinPopup");
		hud.LosePanel = Popup<LosePopup>("LosePopup");
		hud.EndGameWinPanel = Popup<EndGameWinPopup>("EndGameWinPopup");
		// The win, lose and end panels are set before Wire, which skips them and fills only the
		// fields still empty.
		Wire(hud);

		field.PlayerPrefab = World.Prefab("PlayerRobot");
		field.PlayerPrefab.AddComponent<CapsuleCollider>();
		var head = World.Child(field.PlayerPrefab, "mech_head");
		World.Child(head, "LeftWeaponConnector");
		World.Child(head, "RightWeaponConnector");
		World.Child(field.PlayerPrefab, "CameraHolder");
		// The prefab carries its own PlayerAiming and motor, with the prefab's head set as the
		// motor's Head.
		var aiming = field.PlayerPrefab.AddComponent<PlayerAiming>();
		aiming.MechTransform = field.PlayerPrefab.transform;
		aiming.Motor = field.PlayerPrefab.AddComponent<MechMovementMotor>();
		((MechMovementMotor)aiming.Motor).Head = head.transform;
		root.SetActive(true);
		return field;
	}

	/// <summary>
	/// Maps a popup's public field names to the award they stand for; Popup fills any field with
	/// one of these names with an icon.
	/// </summary>
	private static readonly Dictionary<string, WinStreakAwardType> Awards = new Dictionary<string, WinStreakAwardType>
	{
		{ "EnergyAwardPrefab", WinStreakAwardType.Energy },
		{ "SoftCurrencyMultiplyAwardPrefab", WinStreakAwardType.SoftCurrencyMultiplier },
		{ "HardCurrencyAwardPrefab", WinStreakAwardType.HardCurrency },
		{ "ExperienceMultipyAwardPrefab", WinStreakAwardType.ExpMultiplier },
		{ "PaintBonusAwardPrefab", WinStreakAwardType.PaintBonus },
		{ "CorporationAwardPrefab", WinStreakAwardType.CorporationBonus },
		{ "PowerUpAwardPrefab", WinStreakAwardType.PowerUp },
	};

	// A HUD widget, wired before it wakes.
	private static T Hud<T>() where T : Component
	{
		var holder = new GameObject(typeof(T).Name);
		holder.SetActive(false);
		var widget = holder.AddComponent<T>();
		Wire(widget);
		holder.SetActive(true);
		return widget;
	}

	/// <summary>An end-of-battle popup, hidden, with its widgets and (for the win popup) one award icon per award type.</summary>
	private static T Popup<T>(string name) where T : MonoBehaviour
	{
		var holder = new GameObject(name);
		holder.SetActive(false);
		var popup = holder.AddComponent<T>();
		popup.gameObject.AddComponent<AudioSource>();
		// Only public fields named as keys of Awards get icons; all other fields are left to Wire.
		foreach (var field in typeof(T).GetFields().Where(f => Awards.ContainsKey(f.Name)))
		{
			var type = Awards[field.Name];
			var icon = World.Child(holder, field.Name);
			icon.SetActive(false);
			// PowerUp alone gets a StringAwardValue; the conditional compiles only because
			// StringAwardValue converts to AwardValue, the type value takes.
			var value = type == WinStreakAwardType.PowerUp ? icon.AddComponent<StringAwardValue>() : icon.AddComponent<AwardValue>();
			value.Type = type;
			value.Template = "{0}";
			Wire(value);
			// The icon is set on the popup before Wire(popup), so Wire finds the field filled and
			// leaves it.
			field.SetValue(popup, icon);
		}
		Wire(popup);
		return popup;
	}

	// Each empty widget, object, sound source or photo field of a scene component gets its own child object.
	private static void Wire(Component component)
	{
		// GetFields() gives public instance fields only, so private fields are never wired.
		foreach (var field in component.GetType().GetFields())
		{
			// The bool test on the Unity Object skips a field that already holds a live object, so
			// anything set by hand stays.
			if (field.GetValue(component) is UnityEngine.Object set && set) continue;
			var type = field.FieldType;
			if (type == typeof(GameObject))
			{
				field.SetValue(component, World.Child(component.gameObject, field.Name));
			}
			else if (type == typeof(AudioSource) || type == typeof(ProfileImage) || type.Name.StartsWith("UI") && typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				// && binds tighter than ||, so the MonoBehaviour check applies only to types whose
				// names start with UI, while AudioSource and ProfileImage pass on their type
				// alone; any other field type is left as it is.
				var widget = World.Child(component.gameObject, field.Name).AddComponent(type);
				// A UISliderNG also gets a child sprite named Foreground as its foreground.
				if (widget is UISliderNG slider) slider.foreground = World.Child(widget.gameObject, "Foreground").AddComponent<UISprite>().transform;
				field.SetValue(component, widget);
			}
		}
	}
}
