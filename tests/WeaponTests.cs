/*
 * Tests of weapon states, the battle HUD and power-ups in a scene assembled by Battle: it signs
 * in, sets the mech's weapon indexes and chosen power-ups, attaches a fight-room Connection whose
 * messenger handles equipment responses and power-ups, adds a directly controlled player and a
 * remote enemy, and builds the HUD components while inactive. The room then receives the equipment
 * response and "weaponInitialized" is dispatched. Tests press buttons by sending messages to
 * WeaponButtonHandler, advance frames of 0.1, and check weapon states, HUD objects, sounds and the
 * fight room's sent messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network;
using PlayerIOClient;
using UnityEngine;
using Xunit;

/// <summary>Weapons and battle power-ups, in a battle scene built as the scene would.</summary>
public class WeaponTests
{
	/// <summary>
	/// These fields hold the scene of the current test; xunit makes a new instance for each test,
	/// so they never carry over.
	/// </summary>
	private Connection _room;
	private BattlePlayer _player;
	private BattlePlayer _enemy;
	private WeaponButtonHandler _buttons;
	private ReloadingBar _bar;
	private WeaponIconsStatusView _icons;
	private BattleLoopSounds _sounds;
	private PowerUpExecutor _executor;
	private BlindEffect _blind;

	[Fact]
	public void MachineGunHeatsJamsAndIsRestoredWhileTheFightRoomHearsItsShots()
	{
		// Weapon indexes, as the casts show: 0 machine gun, 1 cannon, 2 rocket launcher; slot 0 is
		// left and slot 1 right.
		var self = Battle(0, 2);
		var gun = (MachineGunGameWeapon)Weapon(0);

		_buttons.SendMessage("LeftWeaponPressed");
		// The third field of a shooting message is the slot, 0 here and 1 for the right weapon.
		Assert.Equal(0, Sent(MessagesID.PlayerShooting).Single().GetInt(2));
		// 41 steps are 4.1 s of fire; the bar shows the heat as a fraction, so heat 82 gives 0.82,
		// and the restore button appears before the jam.
		World.Frames(41, 0.1f);
		Assert.InRange(gun.Heat, 80f, 84f);
		Assert.Equal(gun.Heat / 100f, _bar.TargetLeftPercent, 3);
		Assert.True(_buttons.RestoreButtons[0].activeSelf);

		// By 5.1 s the gun jams: one stop message, the jam sound, jam icon 0, and the blocked bar
		// in place of the normal one.
		World.Frames(10, 0.1f);
		Assert.IsType<MachineGunJammedState>(gun.GetCurrenState());
		Assert.Equal(0, Sent(MessagesID.PlayerStoppedShooting).Single().GetInt(2));
		Assert.True(_sounds.LeftWeaponJammed.isPlaying);
		Assert.True(_icons.LeftIcons[0].gameObject.activeSelf);
		Assert.True(_bar.LeftProgressBarBlocked.gameObject.activeSelf);
		Assert.False(_bar.LeftProgressBar.gameObject.activeSelf);

		// A restore costs one hard currency: without it the gun stays jammed; paid, the jam ends at
		// once and, the trigger still held, it fires again.
		_buttons.SendMessage("OnRestoreLeft");
		Assert.IsType<MachineGunJammedState>(gun.GetCurrenState());
		self.HardCurrency = 1;
		_buttons.SendMessage("OnRestoreLeft");
		Assert.Equal(0, self.HardCurrency);
		Assert.IsType<MachineGunFiringState>(gun.GetCurrenState());
		Assert.Equal(0f, gun.Heat);
		// The trigger is still held, so the restored gun sends a second shooting message.
		Assert.Equal(2, Sent(MessagesID.PlayerShooting).Count);
		Assert.False(_sounds.LeftWeaponJammed.isPlaying);
		Assert.False(_icons.LeftIcons[0].gameObject.activeSelf);
		Assert.False(_buttons.RestoreButtons[0].activeSelf);
		Assert.True(_bar.LeftProgressBar.gameObject.activeSelf);

		_buttons.SendMessage("LeftWeaponReleased");
		// With heat back at 0, releasing leaves the gun idle within two frames and sends the
		// second stop message.
		World.Frames(2, 0.1f);
		Assert.IsType<MachineGunIdleState>(gun.GetCurrenState());
		Assert.Equal(2, Sent(MessagesID.PlayerStoppedShooting).Count);
	}

	[Fact]
	public void RestoreBoughtWhileFiringHidesTheRestoreButton()
	{
		var self = Battle(0, 2);
		_buttons.SendMessage("LeftWeaponPressed");
		World.Frames(41, 0.1f);
		Assert.True(_buttons.RestoreButtons[0].activeSelf);

		self.HardCurrency = 1;
		// A restore bought before the jam keeps the gun firing and still hides the button.
		_buttons.SendMessage("OnRestoreLeft");
		Assert.IsType<MachineGunFiringState>(Weapon(0).GetCurrenState());
		Assert.False(_buttons.RestoreButtons[0].activeSelf);
	}

	[Fact]
	public void CannonZoomsFiresOnReleaseAndReloadsItsMagazine()
	{
		Battle(1, 2);
		var cannon = (CannonGameWeapon)Weapon(0);
		var aiming = _player.GetComponentInChildren<PlayerAiming>();

		_buttons.SendMessage("LeftWeaponPressed");
		// Held for 2.5 s the cannon zooms; release fires it, ending the zoom and taking the
		// magazine from 5 to 4.
		World.Frames(25, 0.1f);
		Assert.Equal(PlayerAiming.ZoomedFieldOfView, aiming.MainCamera.fieldOfView);
		_buttons.SendMessage("LeftWeaponReleased");
		Assert.False(aiming.Zoom);
		Assert.Equal(4u, cannon.Magazine);
		Assert.Equal(4, _bar.LeftSpriteCannon.Count(s => s.gameObject.activeSelf));
		Assert.True(_icons.LeftIcons[1].gameObject.activeSelf);
		Assert.Single(Sent(MessagesID.PlayerStoppedShooting));
		_buttons.SendMessage("LeftWeaponPressed");
		// A press arms first; 1.1 s later the cannon is zooming, ready to fire on release.
		Assert.IsType<CannonArmingState>(cannon.GetCurrenState());
		World.Frames(11, 0.1f);
		Assert.IsType<CannonZoomingState>(cannon.GetCurrenState());
		// Four release-and-press cycles of 1.1 s empty the magazine from 4 to 0, which starts the
		// reload with its sound, restore button and icon 2.
		for (int shot = 0; shot < 4; shot++)
		{
			_buttons.SendMessage("LeftWeaponReleased");
			World.Frames(11, 0.1f);
			_buttons.SendMessage("LeftWeaponPressed");
		}
		Assert.Equal(0u, cannon.Magazine);
		Assert.IsType<CannonReloadingState>(cannon.GetCurrenState());
		Assert.True(_sounds.LeftWeaponJammed.isPlaying);
		Assert.True(_buttons.RestoreButtons[0].activeSelf);
		Assert.True(_icons.LeftIcons[2].gameObject.activeSelf);
		_buttons.SendMessage("LeftWeaponReleased");
		// 5.1 s later the magazine is full at 5 and the cannon is idle again.
		World.Frames(51, 0.1f);
		Assert.Equal(5u, cannon.Magazine);
		Assert.IsType<CannonIdleState>(cannon.GetCurrenState());
		Assert.All(_bar.LeftSpriteCannon, s => Assert.True(s.gameObject.activeSelf));
		Assert.False(_sounds.LeftWeaponJammed.isPlaying);

		// The battle ends while the cannon aims: the zoom ends with it.
		_buttons.SendMessage("LeftWeaponPressed");
		World.Frames(11, 0.1f);
		Assert.True(aiming.Zoom);
		// The stop clears the zoom at once, with no frame in between.
		EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
		Assert.False(aiming.Zoom);

		// Stopped while reloading, the empty cannon's next shot comes from a full magazine.
		for (int shot = 0; shot < 5; shot++)
		{
			_buttons.SendMessage("LeftWeaponPressed");
			World.Frames(11, 0.1f);
			_buttons.SendMessage("LeftWeaponReleased");
			World.Frames(11, 0.1f);
		}
		Assert.IsType<CannonReloadingState>(cannon.GetCurrenState());
		EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
		_buttons.SendMessage("LeftWeaponPressed");
		World.Frames(11, 0.1f);
		_buttons.SendMessage("LeftWeaponReleased");
		// One shot after the stop leaves 4, so the stop refilled the magazine to 5.
		Assert.Equal(4u, cannon.Magazine);
	}

	[Fact]
	public void RocketLauncherFiresWhileHeldAndReloadsItsMagazine()
	{
		Battle(0, 2);
		var launcher = (RocketLauncherGameWeapon)Weapon(1);

		// Held, the launcher fires a rocket, arms for 2 s, fires the last and reloads for 5 s.
		_buttons.SendMessage("RightWeaponPressed");
		// The first press fires at once, taking the magazine from 2 to 1.
		Assert.Equal(1u, launcher.Magazine);
		Assert.Equal(1, _bar.RightSpriteRocketLauncher.Count(s => s.gameObject.activeSelf));
		// 2.1 s later the second rocket is out: two shooting messages for slot 1, and the empty
		// launcher plays the jam sound.
		World.Frames(21, 0.1f);
		Assert.Equal(0u, launcher.Magazine);
		Assert.Equal(2, Sent(MessagesID.PlayerShooting).Count(m => m.GetInt(2) == 1));
		Assert.True(_sounds.RightWeaponJammed.isPlaying);
		_buttons.SendMessage("RightWeaponReleased");
		World.Frames(30, 0.1f);
		// Partway through the reload the first slider is full and the second only partly filled.
		Assert.Equal(1f, _bar.RightSliderRocketLauncher[0].sliderValue);
		Assert.InRange(_bar.RightSliderRocketLauncher[1].sliderValue, 0.15f, 0.25f);
		World.Frames(21, 0.1f);
		// After 2.1 s more the magazine is back at 2 and the launcher idle.
		Assert.Equal(2u, launcher.Magazine);
		Assert.IsType<RocketLauncherIdleState>(launcher.GetCurrenState());
		Assert.False(_sounds.RightWeaponJammed.isPlaying);

		// Stopped while reloading, the empty launcher's next press fires from a full magazine.
		_buttons.SendMessage("RightWeaponPressed");
		World.Frames(21, 0.1f);
		Assert.IsType<RocketLauncherReloadingState>(launcher.GetCurrenState());
		EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
		_buttons.SendMessage("RightWeaponPressed");
		Assert.Equal(1u, launcher.Magazine);
	}

	[Fact]
	public void ReloadAnimationPlaysItsFramesOnceFromTheFirstOnEachEnable()
	{
		World.Reset();
		var go = new GameObject("ReloadingBullets");
		go.SetActive(false);
		var frames = go.AddComponent<ReloadingBullets>().Frames;
		frames.AddRange(Enumerable.Range(0, 3).Select(i => World.Child(go, "Frame" + i)));
		go.SetActive(true);
		// Only one frame object is shown at a time; after 0.4 s it is the second.
		World.Frames(4, 0.1f);
		Assert.Equal(new[] { false, true, false }, frames.Select(f => f.activeSelf));
		World.Frames(8, 0.1f);
		// Once the frames have played the object switches itself off, and re-enabling starts again
		// from the first frame.
		Assert.False(go.activeSelf);
		go.SetActive(true);
		Assert.Equal(new[] { true, false, false }, frames.Select(f => f.activeSelf));
	}

	[Fact]
	public void BlockedWeaponsStopAndResumeWhereTheirStateSays()
	{
		// Machine gun left, cannon right, both held for half a second.
		Battle(0, 1);
		var gun = (MachineGunGameWeapon)Weapon(0);
		var aiming = _player.GetComponentInChildren<PlayerAiming>();
		_buttons.SendMessage("LeftWeaponPressed");
		_buttons.SendMessage("RightWeaponPressed");
		World.Frames(5, 0.1f);

		EventDispatcher.Instance.Dispatch("blockWeapon", new BlockWeaponEventArgs(0));
		EventDispatcher.Instance.Dispatch("blockWeapon", new BlockWeaponEventArgs(1));
		// Only the firing gun sends a stop; the blocked cannon loses its zoom.
		Assert.Single(Sent(MessagesID.PlayerStoppedShooting));
		Assert.False(aiming.Zoom);
		_buttons.SendMessage("LeftWeaponPressed");
		// Pressing while blocked sends no new shot.
		Assert.Single(Sent(MessagesID.PlayerShooting));

		EventDispatcher.Instance.Dispatch("unblockWeapon", new BlockWeaponEventArgs(0));
		EventDispatcher.Instance.Dispatch("unblockWeapon", new BlockWeaponEventArgs(1));
		// Unblocked, the gun goes to cooling, as it had been firing, and the cannon to idle.
		Assert.IsType<MachineGunCoolingState>(gun.GetCurrenState());
		Assert.IsType<CannonIdleState>(Weapon(1).GetCurrenState());

		// Only the owner's shots go to the fight room; the remote robot's are not echoed.
		EventDispatcher.Instance.Dispatch("weaponShoot", new WeaponShootEventArgs(0, _enemy.PlayerID));
		Assert.Single(Sent(MessagesID.PlayerShooting));
		EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
		Assert.IsType<MachineGunIdleState>(gun.GetCurrenState());

		// Blocked while idle, the gun comes back idle, not to where the earlier block left it.
		EventDispatcher.Instance.Dispatch("blockWeapon", new BlockWeaponEventArgs(0));
		EventDispatcher.Instance.Dispatch("unblockWeapon", new BlockWeaponEventArgs(0));
		Assert.IsType<MachineGunIdleState>(gun.GetCurrenState());
	}

	[Fact]
	public void OwnPowerUpIsSentToTheFightRoomAndUsedUp()
	{
		// Power-up counts are 2 for the first and 1 for the second, so the first button is shown
		// with the sprite "icon-" plus its id.
		var self = Battle(0, 2, "pu-b1", "pu-r1");
		Assert.True(_executor.PowerUpButtons[0].activeSelf);
		Assert.Equal("icon-pu-b1", _executor.PowerUpSprite[0].spriteName);

		_executor.SendMessage("ExecutePowerUp1");
		Assert.Equal("pu-b1", Sent(MessagesID.PowerUp).Single().GetString(0));
		// The used button hides although one of the two is left, and the second slot keeps its
		// power-up.
		Assert.False(_executor.PowerUpButtons[0].activeSelf);
		Assert.Equal(1, self.PowerUpsCounts["pu-b1"]);
		Assert.Equal("pu-r1", self.ChosenPowerUps[1].Id);
		Assert.True(_blind.Projectors.activeSelf);
		// The blind effect is placed at the enemy robot.
		Assert.Equal(_enemy.Robot.transform.position, GameObject.Find("BlindEffect(Clone)").transform.position);
	}

	[Fact]
	public void TheServersPowerUpsBlindInvertAndShutDownAWeaponUntilTheyEnd()
	{
		Battle(0, 2);
		// From the server, each power-up acts on this player: a blind wall, X control inverted to
		// -1 with a sabotage line, and the right weapon blocked.
		ServerPowerUp("pu-b1");
		Assert.True(_blind.BlindWall.gameObject.activeSelf);
		ServerPowerUp("pu-i1");
		Assert.Equal(-1f, InputFilter.InvertCoefficentX);
		Assert.NotNull(GameObject.Find("ControlSabotageLine(Clone)"));
		ServerPowerUp("pu-w1");
		Assert.IsType<RocketLauncherBlockedState>(Weapon(1).GetCurrenState());
		Assert.NotNull(GameObject.Find("TemporaryWeaponLightenings(Clone)"));
		Assert.Equal(3, _executor.LastingPowerUps.Count);

		// 5.5 s later all three lasting power-ups have ended and undone their effects.
		World.Frames(55, 0.1f);
		Assert.Empty(_executor.LastingPowerUps);
		Assert.Equal(1f, InputFilter.InvertCoefficentX);
		Assert.False(_blind.BlindWall.gameObject.activeSelf);
		Assert.IsType<RocketLauncherIdleState>(Weapon(1).GetCurrenState());
	}

	[Fact]
	public void DirectDamageIsAbsorbedByAnActiveRepairElseItHits()
	{
		var self = Battle(0, 2, "pu-d1", "pu-r1");
		// With a repair held (count 1), the damage is absorbed: the count drops to 0, its button
		// hides, and no hit is sent.
		ServerPowerUp("pu-d1");
		Assert.False(_executor.PowerUpButtons[1].activeSelf);
		Assert.Equal(0, self.PowerUpsCounts["pu-r1"]);
		Assert.Empty(Sent(MessagesID.PlayerHit));

		ServerPowerUp("pu-d1");
		// With no repair left, the hit names this player and carries 100 in field 5.
		var hit = Sent(MessagesID.PlayerHit).Single();
		Assert.Equal(self.ConnectUserId, hit.GetString(0));
		Assert.Equal(100, hit.GetInt(5));

		// With the anti-diversion boost a diversion power-up is only logged.
		self.AntiDiversionBoost = true;
		ServerPowerUp("pu-w1");
		Assert.Empty(_executor.LastingPowerUps);
	}

	// ---- the battle scene's objects ----

	/// <summary>Signs in, joins the fight room, builds both players, the HUD and the power-up bar,
	/// and lets the server answer the player's equipment with the given weapons.</summary>
	private SyncPlayer Battle(int left, int right, params string[] powerUps)
	{
		var self = World.SignIn();
		self.CurrentMechContext.LeftWeaponIndex = left;
		self.CurrentMechContext.RightWeaponIndex = right;
		// Counts fall by position: the first power-up gets 2, the second 1.
		for (int i = 0; i < powerUps.Length; i++)
		{
			self.ChosenPowerUps[i] = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContext(powerUps[i]);
			self.AddPowerUpsCount(powerUps[i], 2 - i);
		}
		// LastSlot is static, so it is set to 0 here rather than left as an earlier test ended it.
		ShutdownWeaponPowerUp.LastSlot = 0;
		_room = new Connection("fight", "FightRoom", null, null);
		var network = PlayerIONetwork.Instance;
		network.FightRoomConnection = _room;
		network.FightRoomMessenger = new Messenger(_room, "FightRoom");
		// The fight-room messenger handles only these two message types.
		network.FightRoomMessenger.AddMessageType(new UserFightEquipmentResponseAction());
		network.FightRoomMessenger.AddMessageType(new PowerUpAction());

		var effects = World.Add<PowerUpEffect>("PowerUpEffect");
		// Every public GameObject field of PowerUpEffect gets the prefab named after that field.
		foreach (var field in typeof(PowerUpEffect).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			field.SetValue(effects, World.Prefab(field.Name));
		}
		effects.ControlSabotageLine.AddComponent<LineRenderer>();
		_player = BattleControlTests.AddPlayer("Player", self.ConnectUserId, p => new DirectControlBehavior(p));
		_enemy = BattleControlTests.AddPlayer("Enemy", "enemy", p => new RemoteControlBehavior(p));
		// One frame lets both players start before "playerAdded" is dispatched for each.
		World.Frames(1);
		foreach (var p in new[] { _player, _enemy })
		{
			EventDispatcher.Instance.Dispatch("playerAdded", new PlayerAddedEventArgs { Player = p });
		}

		// The HUD is inactive while its references are set, and its components start only when it
		// is activated.
		var hud = new GameObject("Interface");
		hud.SetActive(false);
		_bar = hud.AddComponent<ReloadingBar>();
		_bar.LeftProgressBar = World.Add<UISliderNG>("LeftBar");
		_bar.RightProgressBar = World.Add<UISliderNG>("RightBar");
		_bar.LeftProgressBarBlocked = World.Add<UISliderNG>("LeftBarBlocked");
		_bar.RightProgressBarBlocked = World.Add<UISliderNG>("RightBarBlocked");
		_bar.LeftCannon = new GameObject("LeftCannon");
		_bar.RightCannon = new GameObject("RightCannon");
		_bar.LeftRocketLauncher = new GameObject("LeftRocketLauncher");
		_bar.RightRocketLauncher = new GameObject("RightRocketLauncher");
		// Five cannon and two rocket entries match the magazine sizes the tests reach.
		_bar.LeftSpriteCannon = Many<UISprite>(5);
		_bar.RightSpriteCannon = Many<UISprite>(5);
		_bar.LeftSliderCannon = Many<UISliderNG>(5);
		_bar.RightSliderCannon = Many<UISliderNG>(5);
		_bar.LeftSpriteRocketLauncher = Many<UISprite>(2);
		_bar.RightSpriteRocketLauncher = Many<UISprite>(2);
		_bar.LeftSliderRocketLauncher = Many<UISliderNG>(2);
		_bar.RightSliderRocketLauncher = Many<UISliderNG>(2);
		_icons = hud.AddComponent<WeaponIconsStatusView>();
		_icons.LeftIcons = Many<UISprite>(3);
		_icons.RightIcons = Many<UISprite>(3);
		_sounds = hud.AddComponent<BattleLoopSounds>();
		_sounds.LeftWeaponJammed = World.Add<AudioSource>("LeftWeaponJammed");
		_sounds.RightWeaponJammed = World.Add<AudioSource>("RightWeaponJammed");
		_buttons = hud.AddComponent<WeaponButtonHandler>();
		_buttons.RestoreButtons = new List<GameObject> { new GameObject("RestoreLeft"), new GameObject("RestoreRight") };
		_executor = hud.AddComponent<PowerUpExecutor>();
		_executor.PowerUpButtons = new List<GameObject> { new GameObject("PowerUp1"), new GameObject("PowerUp2") };
		// Power-up buttons start hidden; the test that uses them expects the first to be shown.
		_executor.PowerUpButtons.ForEach(b => b.SetActive(false));
		_executor.PowerUpSprite = Many<UISprite>(2);
		_blind = hud.AddComponent<BlindEffect>();
		_blind.BlindWall = World.Add<UIPanelNG>("BlindWall");
		_blind.Text = new GameObject("BlindText");
		_blind.Projectors = new GameObject("Projectors");
		_blind.BlindWall.gameObject.SetActive(false);
		_blind.Projectors.SetActive(false);
		hud.SetActive(true);

		// The equipment response repeats the left and right indexes so the player's weapons match
		// the mech context.
		_room.Receive(Message.Create("pl_user_eq_rp", self.ConnectUserId, "me", self.CurrentMechContext.Name, "oldrusty", 0u, 1u, left, right));
		World.Frames(1);
		EventDispatcher.Instance.Dispatch("weaponInitialized", new WeaponInitalizedEventArgs { Player = _player });
		return self;
	}

	private void ServerPowerUp(string id)
	{
		// Two frames let the messenger hand the power-up on before the test checks.
		_room.Receive(Message.Create(MessagesID.PowerUp, id));
		World.Frames(2, 0.1f);
	}

	private GameWeapon Weapon(int slot)
	{
		// Slot 0 is the left weapon and slot 1 the right.
		return ((DirectControlBehavior)_player.Behavior).WeaponManager.GetWeaponInSlot(slot);
	}

	private List<Message> Sent(string type)
	{
		// A new list each call, so later messages do not change earlier results.
		return _room.Sent.Where(m => m.Type == type).ToList();
	}

	private static List<T> Many<T>(int count) where T : Component
	{
		// Each component sits on its own object named after the type and its index.
		return Enumerable.Range(0, count).Select(i => World.Add<T>(typeof(T).Name + i)).ToList();
	}
}
