/*
 * Runs the hangar screen. Start readies input, forwards the player's currencies and rank to the
 * top bar now and on each change, builds the player's robot under PlayerRobot, loads the player
 * record from BigDB, registers the leaderboard reply handler, saves the player and subscribes to
 * hangar events. OnEnable handles one pending flag left on PlayerIONetwork after a 0.1 s delay.
 * The event handlers switch panels, rebuild or repaint the robot, change weapons and save the
 * player; OnDestroy removes the message types and listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour {
	public CameraControl CameraSwiping;
	/// <summary>
	/// Parent that the built robot is attached to and reset under.
	/// </summary>
	public GameObject PlayerRobot;
	public LeaguesPanel Leaderboard;
	public GameObject FPSCounter;

	/// <summary>
	/// Only regaining focus reconnects; losing it does nothing.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
			PlayerIONetwork.Instance.ReconnectToServiceRoom();
		}
	}

	/// <summary>
	/// Flags are checked in this order and only the first set one is handled; clearing it stops a
	/// repeat on the next enable, and the others wait for a later OnEnable. Invoke finds the method
	/// by name, so these strings must match methods below.
	/// </summary>
	private void OnEnable() {
		if (PlayerIONetwork.Instance.IsConnectionFailed) {
			PlayerIONetwork.Instance.IsConnectionFailed = false;
			Invoke("ShowConnectionFailedPopup", 0.1f);
		}
		else if (PlayerIONetwork.Instance.NeedToShowRateUs) {
			PlayerIONetwork.Instance.NeedToShowRateUs = false;
			Invoke("ShowRateUsPopup", 0.1f);
		}
		else if (PlayerIONetwork.Instance.IsNewBattle) {
			PlayerIONetwork.Instance.IsNewBattle = false;
			Invoke("StartNewBattle", 0.1f);
		}
	}

	void ShowConnectionFailedPopup() {
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.ConnectionFailedPopup));
	}

	void ShowRateUsPopup() {
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
	}

	void StartNewBattle() {
		var player = PlayerIONetwork.Instance.Player;
		// No energy left shows the quick-energy popup instead of opening the battle search.
		if (player.Energy <= 0) {
			EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.QuickEnergyPopup));
		} else {
			GoToPlayerList();
		}
	}

	void Awake() {
		// -1 is Unity's never-sleep setting, keeping the screen on.
		Screen.sleepTimeout = -1;
		FPSCounter.SetActive(false);
	}

	/// <summary>
	/// Shows the hangar robot again, opens the main menu, marks the level room busy and refreshes
	/// the top bar's level and experience.
	/// </summary>
	public void GoToMainMenu() {
		PlayerRobot.SetActive(true);
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(StackItemEventArgs.TabNames.MainMenuPanel));
		PlayerIONetwork.Instance.LevelRoom.SetState("busy");
		UpdatePlayerStats();
	}

	public void GoToPlayerList() {
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(StackItemEventArgs.TabNames.BattleSearch));
		PlayerIONetwork.Instance.LevelRoom.SetState("busy");
		PlayerIONetwork.Instance.LevelRoom.SetState("connectingToLevelRoom");
	}

	void UpdatePlayerStats() {
		var player = PlayerIONetwork.Instance.Player;
		var eventArgs = new SetLevelAndExperienceValueEventArgs((int)player.Level, player.ExperienceProgress);
		EventDispatcher.Instance.Dispatch("topBarSetLevelAndExperienceValue", eventArgs);
	}

	public void UpdatePlayerFromDB() {
		var bigDB = PlayerIONetwork.Instance.Client.BigDB;
		// The callback applies the loaded record. Missing fields take the defaults shown: Level 1,
		// XP 0, both currencies 0, Rank 1000.
		bigDB.Load("PlayerObjects", PlayerIONetwork.Instance.Player.ConnectUserId, (PlayerIOClient.DatabaseObject user) => {
			var player = PlayerIONetwork.Instance.Player;

			int winStreak = user.GetInt("WinStreak", 0);
		    PlayerPrefs.SetInt("WinStreak", winStreak);

            player.Level = user.GetUInt("Level", 1);
			// Defaults to the level just loaded, so a record without it raises no level-up popup.
			player.LastLevelUpPopupLevel = user.GetUInt("LastLevelUpPopupLevel", player.Level);
			player.Experience = user.GetUInt("XP", 0);
			player.SoftCurrency = user.GetInt("SoftCurrency", 0);
			player.HardCurrency = user.GetInt("HardCurrency", 0);
			player.Rank = user.GetInt("Rank", 1000);

			uint popupLevel = player.LastLevelUpPopupLevel;
			uint newLevel = player.Level;

		    // Example: last popup at level 4, loaded level 5: analytics dimension 1 gets "5", then
		    // the level-up popup and sound follow.
		    if (newLevel > popupLevel) {
		        GoogleAnalytics.SendDimension(1, player.Level.ToString());
                EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.LevelUpPopup));
                EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundPath.LevelUp));
            }

            // The replenish popup needs the first free fight done, replenishing not yet done and
            // RestorePressedCount above zero.
            if (PlayerIONetwork.Instance.Player.FirstFreeFightDone &&
				!PlayerIONetwork.Instance.Player.ReplenishHardCurrencyDone) {
				if (PlayerIONetwork.Instance.Player.RestorePressedCount > 0) {
					EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.ReplenishPopup));
				}
			}

			UpdatePlayerStats();
			// Grants 50 hard currency once: the flag set here stops another grant while it stays
			// true, and the player is saved right after.
			if (FB.IsLoggedIn && !player.ReceivedFacebookReward) {
				EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(
					"Facebook login reward", "You received 50 Material-X for logging in facebook", () => {}));
				player.HardCurrency += 50;
				player.ReceivedFacebookReward = true;
				player.SaveToDb();
				EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundPath.ButtonClicksPack1A));
			}

			new DailyBonus().Check();
		});
	}

	void Start() {
		InputFilter.Initialize();
		var player = PlayerIONetwork.Instance.Player;
		player.SoftCurrencyChanged += OnMoneyChanged;
		// Each handler is also called once with the current value so the top bar is filled before
		// any change.
		OnMoneyChanged(player.SoftCurrency);

		player.HardCurrencyChanged += OnHardCurrencyChanged;
		OnHardCurrencyChanged(player.HardCurrency);

		player.RankChanged += OnRankChange;
		OnRankChange(player.Rank);

	    CreateYourRobot();
        UpdatePlayerFromDB();
		PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new LeaderboardAnswerListAction());
		PlayerIONetwork.Instance.Player.SaveToDb();
		AddEventListeners();
	}

	public void CreateYourRobot() {
		var player = PlayerIONetwork.Instance.Player;
		// The new robot is moved under PlayerRobot and its local scale, rotation and position
		// reset, so it sits at that object's origin; OnRobotEquiped repeats these steps.
		player.BuildRobot(player.CurrentMechContext, RobotMaterial.Hangar);
		player.PlayerRobot.transform.parent = PlayerRobot.transform;
		player.PlayerRobot.transform.localScale = Vector3.one;
		player.PlayerRobot.transform.localRotation = Quaternion.identity;
		player.PlayerRobot.transform.localPosition = Vector3.zero;
	}

	void OnDestroy() {
		PlayerIONetwork.Instance.ServiceRoomMessenger.RemoveMessageType("sv_lb_answer");
		PlayerIONetwork.Instance.ServiceRoomMessenger.RemoveMessageType("sv_lb_ask_rank");
		RemoveEventListeners();
	}

	void AddEventListeners() {
		EventDispatcher.Instance.AddEventHandler("fightClickedEvent", OnFightClicked);
		EventDispatcher.Instance.AddEventHandler("robotChosenToEquip", OnRobotEquiped);
		EventDispatcher.Instance.AddEventHandler("switchWeaponInSlot", OnWeaponSwitch);
		EventDispatcher.Instance.AddEventHandler("windowManagerGoToMainPanel", OnGoToMainMenu);
		EventDispatcher.Instance.AddEventHandler("skinPanelInfo", OnPaint);
	}

	void RemoveEventListeners() {
		EventDispatcher.Instance.RemoveEventHandler("fightClickedEvent", OnFightClicked);
		EventDispatcher.Instance.RemoveEventHandler("robotChosenToEquip", OnRobotEquiped);
		EventDispatcher.Instance.RemoveEventHandler("switchWeaponInSlot", OnWeaponSwitch);
		EventDispatcher.Instance.RemoveEventHandler("windowManagerGoToMainPanel", OnGoToMainMenu);
		EventDispatcher.Instance.RemoveEventHandler("skinPanelInfo", OnPaint);
	}

	/// <summary>
	/// Soft currency, hard currency and rank all travel in HardCurrencyEventArgs; only the event
	/// name tells the top bar which value it is.
	/// </summary>
	void OnMoneyChanged(int newMoney) {
		var eventArgs = new HardCurrencyEventArgs(newMoney);
		EventDispatcher.Instance.Dispatch("topBarSoftCurrency", eventArgs); 
	}

	void OnHardCurrencyChanged(int newHardCurrency) {
		var eventArgs = new HardCurrencyEventArgs(newHardCurrency);
		EventDispatcher.Instance.Dispatch("topBarHardCurrency", eventArgs); 
	}

	void OnRankChange(int rank) {
		var eventArgs = new HardCurrencyEventArgs(rank);
		EventDispatcher.Instance.Dispatch("topBarRank", eventArgs); 
	}

	void OnFightClicked(System.EventArgs args) {
		GoToPlayerList();
	}

	void OnRobotEquiped(System.EventArgs args) {
		// Rebuilds the robot from the chosen context, places it as CreateYourRobot does, then
		// refreshes the top bar and saves the player.
		var eventArgs = args as RobotChosenForEquipEventArgs;

		var newContext = eventArgs.Context;
		var player = PlayerIONetwork.Instance.Player;
		player.BuildRobot(newContext, RobotMaterial.Hangar);
		
		player.PlayerRobot.transform.parent = PlayerRobot.transform;
		player.PlayerRobot.transform.localScale = Vector3.one;
		player.PlayerRobot.transform.localRotation = Quaternion.identity;
		player.PlayerRobot.transform.localPosition = Vector3.zero;
		UpdatePlayerStats();
		player.SaveToDb();
	}

	void OnPaint(System.EventArgs obj) {
		var eventArgs = obj as SkinPanelInfoEventArgs;
		// With no HangarRobot under PlayerRobot the paint request is dropped.
		var hangarRobot = PlayerRobot.GetComponentInChildren<HangarRobot>();
		var material = eventArgs.Material;
		if (hangarRobot == null) {
			return;
		}
		var str = eventArgs.Context.Id;
		hangarRobot.Paint(str, material);
	}

	void OnGoToMainMenu(System.EventArgs args) {
		GoToMainMenu();
	}

	/// <summary>
	/// Cycles to the next skin: with three skins and the current one at index 2, (2 + 1) % 3 = 0
	/// picks the first; a current id not in the list counts as index 0, so index 1 is chosen. Fewer
	/// than two skins changes nothing.
	/// </summary>
	void OnPaintClicked() {
		var hangarRobot = PlayerRobot.GetComponentInChildren<HangarRobot>();
		if (hangarRobot == null)
			return;

		List<SkinContext> ids = hangarRobot.GetSkins();
		if (ids == null)
			return;

		if (ids.Count < 2)
			return;

		var currentId = PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId;
		var currentIndex = 0;
		for (int i = 0; i < ids.Count; i++) {
			if (currentId == ids[i].Id) {
				currentIndex = i;
				break;
			}
		}

		string str = ids[(currentIndex + 1)%ids.Count].Id;

		hangarRobot.Paint(str, RobotMaterial.Hangar);
		PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId = str;
	}

	public void OnTakeScreenShot() {
		EventDispatcher.Instance.Dispatch("captureScreenshot", new System.EventArgs());
	}

	public void OnWeaponSwitch(System.EventArgs args) {
		// WeaponType counts from 1, so type 1 is index 0. The index is stored only when below the
		// weapon count: type 3 with two weapons leaves both indices, yet SetWeapon and the save
		// still run.
		var eventArgs = args as SwitchWeaponInSlotEventArgs;
		var player = PlayerIONetwork.Instance.Player;

		var weaponSlot = eventArgs.WeaponSlot;
		var weaponIndex = eventArgs.WeaponType;
		var context = player.CurrentMechContext;
		if ((int)weaponIndex - 1 < context.Weapons.Count) {
			if (weaponSlot == WeaponSlot.First)
				context.LeftWeaponIndex = (int)weaponIndex - 1;
			else
				context.RightWeaponIndex = (int)weaponIndex - 1;
		}

		player.SetWeapon(weaponSlot, weaponIndex);
		player.SaveToDb();
	}

	/// <summary>
	/// The game quits only from the popup's confirm callback.
	/// </summary>
	void ExitGame() {
		EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(
			string.Empty, "Confirm Exit", "Are you sure you want to quit?", "Yes", () => {
				Application.Quit();
			})
		);
	}
}
