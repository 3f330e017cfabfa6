/// <summary>
/// Holds the string keys passed to EventDispatcher. The dispatcher finds handlers by these string
/// values using the dictionary's default case-sensitive comparison, so the value decides which
/// handlers run, not the constant's name. Because the members are const, each value is compiled
/// into every place that uses it.
/// </summary>
public class EventID
{
    public const string EquipmentReceived = "equipmentReceived";
    public const string PlayerConnected = "playerConnected";
    public const string PlayerAdded = "playerAdded";
    public const string ProjectileHit = "projectileHit";
    public const string TargetBegin = "targetBegin";
    /// <summary>
    /// The key is "targetStop", so any code that passes a literal string must use that text and not
    /// the constant's name.
    /// </summary>
    public const string TargetEnd = "targetStop";
    public const string TargetMax = "targetMax";
    public const string EnableTrainingUI = "enableTrainingUI";
    public const string DisableTrainingUI = "disableTrainingUI";
    public const string WeaponChangedIconStatus = "weaponChangedIconStatus";
    public const string WeaponShoot = "weaponShoot";
    /// <summary>
    /// The key is "weaponStope"; a hand-typed "weaponStop" would reach no handler.
    /// </summary>
    public const string WeaponStop = "weaponStope";
    public const string StopAllWeapons = "stopAllWeapons";
    public const string ReloadingBarChanged = "reloadingBarChanged";
    public const string ReloadingBarChangedRocketLauncher = "reloadingBarChangedRocketLauncher";
    public const string ReloadingBarChangedCannon = "reloadingBarChangedCannon";
    public const string ReloadingBarChangeForeground = "reloadingBarChangeForeground";
    public const string RobotConstructed = "robotConstructed";
    public const string Weapon1ProjectileSpawned = "weapon1ProjectileSpawned";
    public const string Weapon2ProjectileSpawned = "weapon2ProjectileSpawned";
    public const string Weapon3ProjectileSpawned = "weapon3ProjectileSpawned";
    public const string WeaponInitialized = "weaponInitialized";
    /// <summary>
    /// This is a separate key from PlayerHealthChanged and EnemyHealthChanged, so handlers on one
    /// of them never see dispatches on the others.
    /// </summary>
    public const string HealthChanged = "healthChanged";
    /// <summary>
    /// The input filter's handler casts the payload to PlayerDamagedEventArgs and reads WeaponType
    /// and IsDirectDamage to choose a camera shake and an impact sound.
    /// </summary>
    public const string PlayerDamaged = "playerDamaged";
    public const string PlayerLeft = "playerLeft";
    public const string PowerUpActivated = "powerUpActivated";
    public const string PowerUpTutorialEquip = "powerUpTutorialEquip";
    public const string EnemyPowerUpLog = "enemyPowerUpLog";
    /// <summary>
    /// The key is "changeShootingRangeState", which shares no wording with the constant name, so a
    /// text search for one will not find the other.
    /// </summary>
    public const string ChangeMovementState = "changeShootingRangeState";
    public const string EndGame = "endGame";
    public const string EnableActivateSlider = "enableActivateSlider";
    /// <summary>
    /// The player health bar casts the payload to HealthChangedEventArgs and uses NewHealth as the
    /// bar value. A value above the previous target starts the rising animation.
    /// </summary>
    public const string PlayerHealthChanged = "playerHealthChanged";
    /// <summary>
    /// The enemy health bar uses the same HealthChangedEventArgs payload, and here NewHealth sets
    /// the front slider directly.
    /// </summary>
    public const string EnemyHealthChanged = "enemyHealthChanged";
    public const string EnemyHitted = "enemyHitted";
    public const string PlayerMachineGunHit = "playerMachineGunHit";
    public const string PlayerCannonHit = "playerCannonHit";
    public const string StopZoom = "stopZoom";
    public const string StartZoom = "startZoom";
    /// <summary>
    /// The key is "laserHit", without the "player" prefix that the neighbouring hit keys carry.
    /// </summary>
    public const string PlayerLaserHit = "laserHit";
    /// <summary>
    /// The key uses the plural form, "playerRocketsHit".
    /// </summary>
    public const string PlayerRocketHit = "playerRocketsHit";
    public const string PlayerPlasmaHit = "playerPlasmaHit";
    public const string RetreatButtonClicked = "retreatButtonClicked";
    /// <summary>
    /// The key is the shortened "statsMessageReceived".
    /// </summary>
    public const string StatisticsMessageReceived = "statsMessageReceived";
    public const string TextReceived = "textReceived";
    /// <summary>
    /// The key is "machineGunShott"; literal strings must match it exactly.
    /// </summary>
    public const string MachineGunShoot = "machineGunShott";
    public const string CannonShoot = "cannonShoot";
    public const string RocketLauncherShoot = "rocketLauncherShoot";
    public const string LaserShoot = "laserShoot";
    public const string PlasmaShoot = "plasmaShoot";
    public const string ScoundrelPowerUp = "scoundrelPowerUp";
    /// <summary>
    /// The key is "fullyEauipedPowerUp"; literal strings must match it exactly.
    /// </summary>
    public const string FullyEquipedPowerUp = "fullyEauipedPowerUp";
    public const string ShowEnemyShield = "showEnemyShield";
    public const string HideEnemyShield = "hideEnemyShield";
    public const string GameStarted = "gameStarted";
    public const string PlayerBlinded = "playerBlinded";
    public const string PlayerBlindedEnd = "playerBlindedEnd";
    public const string SetEnemyLastingPowerUp = "setEnemyLastingPowerUp";
    public const string SetPlayerLastingPowerUp = "setPlayerLastingPowerUp";
    public const string StartShootingRange = "startShootingRange";    
    /// <summary>
    /// The key is all lowercase, and because the comparison is case-sensitive, "languageChanged"
    /// would not match it.
    /// </summary>
    public const string LanguageChanged = "languagechanged";
    public const string BlockWeapon = "blockWeapon";
    public const string UnBlockWeapon = "unblockWeapon";
    public const string BlindEffect = "blindEffect";
    public const string ElectroPulseEffect = "electroPulseEffect";
    public const string SaboteurEffect = "saboteurEffect";
    public const string RepaireEffect = "repaireEffect";
    public const string ShieldEffect = "shieldEffect";
    public const string ArtilleryStrikeEffect = "artilleryStrikeEffect";
    public const string AirStrikeEffect = "airStrikeEffect";
    public const string OrbitalStrikeEffect = "orbitalStrikeEffect";
    /// <summary>
    /// The key is "artillerStrikeFromeEnemyEffect", which is spelled differently from the constant
    /// name.
    /// </summary>
    public const string ArtilleryStrikeFromEnemyEffect = "artillerStrikeFromeEnemyEffect";
    /// <summary>
    /// The name contains "Effect" twice, but the key "airStrikeFromEnemyEffect" contains it once.
    /// </summary>
    public const string AirStrikeEffectFromEnemyEffect = "airStrikeFromEnemyEffect";
    public const string OrbitalStrikeFromEnemyEffect = "orbitalStrikeFromEnemyEffect";
    public const string ToggleLog = "toggleLog";
	public const string ConnectingEvent = "connectingEvent";
    public const string ConnectedToPlayerIO = "connectedToPlayerIO";
	public const string ConnectedToServiceRoom = "connectedToServiceRoom";
	public const string SetWaitingTimer = "setWaitingTimer";

	/// <summary>
	/// "fightClickedEvent" and FightClicked's "fightClicked" are separate keys, so listeners on one
	/// do not hear the other.
	/// </summary>
	public const string FightClickedEvent = "fightClickedEvent";
	public const string OptionsClickedEvent = "optionsClickedEvent";
	public const string ProfileClickedEvent = "profileClickedEvent";

	public const string RobotChosenForPreview = "robotChosenForPreview";
	public const string RobotChosenToEquip = "robotChosenToEquip";
	public const string PaintRobotForPreview = "paintRobotForPreview";
	public const string PaintRobotForReal = "paintRobotForReal";
	public const string SwitchWeaponInSlot = "switchWeaponInSlot";
	public const string EquipRobot = "equipRobot";
	public const string UnlockedRobot = "unlockedRobot";
	public const string BuyRobot = "buyRobot";

	public const string TopBarSetUserNameEvent = "topBarSetUserNameEvent";
	public const string TopBarSetEnergyValue = "topBarSetEnergyValue";
	public const string TopBarRunAnimationEnergy = "topBarRunAnimationEnergy";
	/// <summary>
	/// The key swaps the word order to "topBarSetLevelAndExperienceValue".
	/// </summary>
	public const string TopBarSetLevelValueAndExperience = "topBarSetLevelAndExperienceValue";
	public const string TopBarInitializationRequest = "topBarInitializationRequest";
	public const string TopBarHardCurrency = "topBarHardCurrency";
	public const string TopBarSoftCurrency = "topBarSoftCurrency";
	public const string TopBarRank = "topBarRank";

	public const string WeaponPanelWeaponInfo = "weaponPanelWeaponInfo";
	public const string WeaponPanelWeaponUpdate = "weaponPanelWeaponUpdate";
	public const string AnimationLineForPreview = "animationLineForPreview";

	public const string ArmorPanelInfo = "armorPanelInfo";

	public const string BattleSearchOnItemSelect = "battleSearchOnItemSelect";

	public const string EnemyChangedStatus = "enemyChangedStatus";

	public const string WindowManagerGoToMainPanel = "windowManagerGoToMainPanel";
	public const string SwitchPanel = "switchPanel";

	public const string CaptureScreenshot = "captureScreenshot";

	public const string ShowRestoreButton = "showRestoreButton";
	public const string HideRestoreButton = "hideRestoreButton";

	/// <summary>
	/// Most keys in this group start with a lowercase "powerup". PowerUpItemSelectOther uses
	/// "powerUp", PowerUpUnEquip starts with a capital P, and PowerUpActivated above uses
	/// "powerUp". A case-sensitive match needs the exact form.
	/// </summary>
	public const string PowerUpCountChanged = "powerupCountChanged";
	public const string PowerUpChosen = "powerupChosen";
	public const string PowerUpItemClicked = "powerupItemClicked";
	public const string PowerUpDeselectAll = "powerupDeselectAll";
	public const string PowerUpPanelPowerUpInfo = "powerupPanelPowerUpInfo";
	public const string PowerUpItemSelect = "powerupItemSelect";
	/// <summary>
	/// This is the only key in its group that starts with a capital letter.
	/// </summary>
	public const string PowerUpUnEquip = "PowerUpUnEquip";
	public const string PowerUpItemSelectOther = "powerUpItemSelectOther";

	public const string SkinChosen = "skinChosen";
	public const string SkinItemClicked = "skinItemClicked";
	public const string SkinDeselectAll = "skinDeselectAll";
	public const string SkinPanelInfo = "skinPanelInfo";
	public const string SkinItemSelect = "skinItemSelect";
	public const string SkinPainted = "skinPainted";

	/// <summary>
	/// The first two keys of this group start with "playerRoom", the next two with "levelroom" and
	/// the last two with "levelRoom", so a search on one prefix misses the others.
	/// </summary>
	public const string LevelRoomPlayerAdded = "playerRoomPlayerAdded";
	public const string LevelRoomPlayerRemoved = "playerRoomPlayerRemoved";
	public const string LevelRoomListStateActivated = "levelroomListStateActivated";
	public const string LevelRoomListStateDeactivated = "levelroomListStateDeactivated";
	public const string LevelRoomDisconnected = "levelRoomDisconnected";
	public const string LevelRoomPlayerList = "levelRoomPlayerList";

	/// <summary>
	/// The input filter dispatches this with a SoundEventArgs that carries a BattleSound value cast
	/// to int.
	/// </summary>
	public const string PlaySound = "playSound";
	public const string PowerUpPlaySounds = "powerUpPlaySounds";
	public const string ErrorSoundsPlay = "errorSoundsPlay";
	public const string BuySoundsPlay = "buySoundsPlay";

	public const string DebugLine = "debugLine";
    /// <summary>
    /// The key ends in a lowercase "point", unlike the constant name.
    /// </summary>
    public const string Crosshair3dPoint = "crosshair3dpoint";
    public const string WeaponListItemDeselectAll = "weaponListItemDeselectAll";
    public const string EnemyScreenPosition = "enemyScreenPosition";
	public const string SelectedPlayerInfo = "selectedPlayerInfo";
	public const string TabDeselect = "tabDeselect";
	public const string ShowSelectedPlayerInfo = "showSelectedPlayerInfo";
	public const string BoostCountChange = "boostCountChange";
	public const string ButtonChoose = "buttonChoose";
	public const string FilterOnClick = "filterOnClick";
	public const string DeleteUserMessages = "deleteUserMessages";
	/// <summary>
	/// The key starts with a capital S, unlike most keys.
	/// </summary>
	public const string ShowUserMessage = "ShowUserMessage";

	public const string PrematchingScreenTimerEnd = "prematchingScreenTimerEnd";
	public const string SwitchPanelToPreviousPanel = "switchPanelToPreviousPanel";
	public const string PrematchingTimerStart = "prematchingTimerStart";
	public const string PrematchingTimerUpdate = "prematchingTimerUpdate";
	public const string PrematchingTimerStop = "prematchingTimerStop";
	public const string PrematchingPlayerReady = "prematchingPlayerReady";
	public const string PrematchingEnemyReady = "prematchingEnemyReady";

	public const string ChangeLabelOnWaitingPanel = "changeLabelOnWaitingPanel";

	public const string MyMechItemSelected = "myMechItemSelected";
	public const string SelectedMechInfo = "selectedMechInfo";

	public const string StoreItemSelected = "storeItemSelected";
	public const string MechStoreItemClicked = "mechStoreItemClicked";
	public const string MechStoreDeselectAll = "mechStoreDeselectAll";
	public const string MechStorePanelInfo = "mechStorePanelInfo";

    public const string SocialHubFriendsList = "socialHubFriendsList";
    public const string BattleFriendList = "battleFriendList";
    public const string UserNameRequest = "userNameRequest";
    public const string UserNameResponse = "userNameResponse";
    /// <summary>
    /// The key is "showFriendsMessage", not a popup-based name.
    /// </summary>
    public const string ShowFriendsPopup = "showFriendsMessage";
    public const string DeleteFriendItem = "deleteFriendItem";
    public const string InvitePopupAction = "invitePopupAction";
    public const string ConfirmPopupAction = "confirmPopupAction";
    public const string OnlinePopupAction = "onlinePopupAction";
    public const string OfflinePopupAction = "offlinePopupAction";
	public const string CurrencyPresed = "currencyPresed";

	public const string EndPopupSoftCurrencyAdd = "endPopupSoftCurrencyAdd";
	public const string EndPopupExperienceAdd = "endPopupExperienceAdd";

	public const string StatisticsLoaded = "statisticsLoaded";


	public const string TutorialStep = "tutorialStep";
	public const string TutorialSetStep = "tutorialSetStep";
	public const string TutorialNextStep = "tutorialNextStep";
	public const string TutorialSkip = "tutorialSkip";
	public const string BotHealthLess90 = "botHealthLess90";
	public const string BotHealthLess0 = "botHealthLess0";

	public const string FightClicked = "fightClicked";
	public const string SelectTrainingBot = "selectTrainingBot";

	public const string ShowPlayerProfile = "showPlayerProfile";
	public const string ShowEnemyProfile = "showEnemyProfile";
	public const string UserNameChanged = "userNameChanged";
	public const string MechNameChanged = "mechNameChanged";

	public const string DestroyEvent = "destroyEvent";

	public const string StopBackgroundMusic = "stopBackgroundMusic";
	public const string SwitchMusic = "switchMusic";
	public const string SwitchSound = "switchSound";
	public const string ShowNewLevelPopup = "showNewLevelPopup";

	public const string PushHerePressed = "pushHerePressed";
	
	public const string SmugglerStep = "smugglerStep";

	public const string SmugglerMechItemClicked = "smugglerMechItemClicked";

	public const string ShowQuickEnergyPopup = "showQuickEnergyPopup";

	public const string ShowHangarPopup = "showHangarPopup";
	public const string HideHangarPopup = "hideHangarPopup";

	/// <summary>
	/// The key starts with a capital S, exactly as the constant name does.
	/// </summary>
	public const string SwitchTabCurrencyPanel = "SwitchTabCurrencyPanel";

	public const string Weapon1Selected = "weapon1Selected";
	public const string Weapon2Selected = "weapon2Selected";
	public const string ArmorSelected = "armorSelected";

	public const string SelectMechInStore = "selectMechInStore";
	public const string ShowConfirmPopup = "showConfirmPopup";

	public const string HideBeforeScreenShot = "hideBeforeScreenShot";
	public const string ShowAfterScreenShot = "showAfterScreenShot";

	public const string ShowPowerUpEmptySlotPopup = "showPowerUpEmptySlotPopup";

	public const string HideSlowly = "hideSlowly";
	public const string ShowSlowly = "showSlowly";

	public const string DoubleClick = "doubleClick";
	public const string Drag = "drag";
	public const string Click = "click";

	public const string SwitchPanelThroughDarkness = "switchPanelThroughDarkness";
	public const string ExecuteMethodThroughDarkness = "executeMethodThroughDarkness";

	public const string StartSlideshow = "startSlideshow";
	public const string CameraPathEnd = "cameraPathEnd";
	public const string ShowOffPanelStartSlideShow = "showOffPanelStartSlideShow";

	public const string StopSlideShowWithoutDark = "stopSlideShowWithoutDark";

	public const string TimeToFullscreen = "timeToFullscreen";

	public const string DisturbPeace = "disturbPeace";

	public const string NotEnoughMaterialX = "notEnoughMaterialX";
	public const string NotEnoughCredits = "notEnoughCredits";
	public const string CloseSmuggler = "closeSmuggler";

    public const string AddToGlobalStack = "addToGlobalStack";
    public const string ClearGlobalStack = "clearGlobalStack";
    public const string BackPanelManager = "backPanelManager";
    public const string BackTutorial = "backTutorial";
    public const string BackSmuggler = "backSmuggler";
    public const string BackInfoHub = "backInfoHub";
    public const string BackPopups = "backPopups";
    public const string BackLeaderboard = "backLeaderboard";
    public const string BackSettings = "backSettings";
    public const string BackProfile = "backProfile";
    /// <summary>
    /// The constant name and its key "backInterface" are spelled differently.
    /// </summary>
    public const string BackInteface = "backInterface";
    public const string GlobalStackBack = "globalStackBack";
    public const string ClearPanelManagerStack = "clearPanelManagerStack";

	public const string BattleLockDownLoopOn = "battleLockDownLoopOn";
	public const string BattleLockDownLoopOff = "battleLockDownLoopOff";

	public const string WaitForFBAccesstoken = "waitForFBAccesstoken";
	public const string FacebookLogin = "facebookLogin";

	public const string CallToBattlePopupShow = "callToBattlePopupShow";
	/// <summary>
	/// The key adds "To" and reads "declineToBattlePopupShow".
	/// </summary>
	public const string DeclineBattlePopupShow = "declineToBattlePopupShow";
	public const string DailyRewardPopupShow = "dailyRewardPopupShow";
	public const string DailyRewardPopupHide = "dailyRewardPopupHide";

	public const string HideAllPopups = "hideAllPopups";

	public const string ShootingRangeBotResetHealth = "shootingRangeBotResetHealth";

	public const string MechActivated = "mechActivated";
	public const string MechActivatedThumbReleased = "mechActivatedThumbReleased";
	public const string MechActivatedThumbPressed = "mechActivatedThumbPressed";

	/// <summary>
	/// The key starts with a capital S, while the next key starts in lowercase.
	/// </summary>
	public const string ShowCannonTrace = "ShowCannonTrace";
	public const string GiveWeaponTargetPointForCannonTrace = "giveWeaponTargetPointForCannonTrace";

	public const string ControlSabotageLine = "controlSabotageLine";
	public const string ControlSabotageLineFromEnemy = "controlSabotageLineFromEnemy";
	public const string ControlSabotageFromEnemyEnd = "controlSabotageFromEnemyEnd";

	public const string SparksOnCabinEffect = "sparksOnCabinEffect";

	public const string BotCalls = "botCalls";

	/// <summary>
	/// The input filter handles this by giving its shake a fresh random impulse; it does not read
	/// the payload.
	/// </summary>
	public const string ShakeCamera = "shakeCamera";

	public const string PackBought = "packBought";

	public const string DeselectAllListItems = "deselectAllListItems";

	public const string ShortDescription = "shortDescription";
	public const string ShowPackDetailsPopup = "showPackDetailsPopup";

	public const string BotDelayedReady = "botDelayedReady";
	  
}
