/*
 * Keeps the local list of players in a level room and passes incoming messages and back-button
 * clicks to whichever named state is current. The constructor registers message handlers on this
 * room's messenger and on the shared service-room messenger, builds the state table and starts in
 * "busy". Players come from a list message or single joins: bot and placeholder ids get equipment
 * built locally, and the rest is requested from the service room. Fight rooms are created through
 * PlayerIO with the local mech's combat stats as join data. Success callbacks store the connection
 * and go to battle, while error callbacks clear it and act as a back click.
 */
using System;
#pragma warning disable 168
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Network;
using PlayerIOClient;
using UnityEngine;

public class LevelRoom
{
    /// <summary>
    /// Used both to register this room's handlers and to send status and created-fight-room
    /// messages, and it is closed by Disconnect.
    /// </summary>
    public Messenger Messenger;
    public SyncPlayer Opponent;
	/// <summary>
	/// Holds at most one entry per connect user id, because AddPlayer looks an id up before adding
	/// it. Connect empties the list.
	/// </summary>
	public List<SyncPlayer> Players = new List<SyncPlayer>();
    /// <summary>
    /// Set by the two-argument CreateFightRoom and sent by SuccessCreatingFightRoom, so that
    /// overload must run before its success callback fires.
    /// </summary>
    private CreatedFightRoomMessage _createdFightRoomMessage;

    /// <summary>
    /// Keyed by the exact names used in SetState. A name missing here throws in SetState but gives
    /// null from StateByName.
    /// </summary>
    private readonly Dictionary<string, RoomState<LevelRoom>> _registeredStates;

    /// <summary>
    /// Assigned in the constructor, so it is never null afterwards.
    /// </summary>
    public RoomState<LevelRoom> CurrentState { get; private set; }

    /// <summary>
    /// _friend and _friendFightRoom are filled by CreateFriendFightRoom, read by the friend success
    /// callback and reset by the friend error callback.
    /// </summary>
    private SyncPlayer _friend;
    private string _friendFightRoom = string.Empty;

	public LevelRoom(Messenger messenger)
	{
        Messenger = messenger;
		messenger.AddMessageType(new PlayerListAction(this));
        messenger.AddMessageType(new PlayerLeftLevelRoomAction(this));
		messenger.AddMessageType(new PlayerJoinedLevelRoomAction(this));
		messenger.AddMessageType(new PlayerInvitedLevelRoomAction(this));
		messenger.AddMessageType(new PlayerAgreedLevelRoomAction(this));
        messenger.AddMessageType(new PlayerCanceledInvitationLevelRoomAction(this));
        messenger.AddMessageType(new PlayerCreatedFightRoomAction(this));
        messenger.AddMessageType(new PlayerChangedStatusLevelRoomAction(this));

        // Both message names are handled by the same generic action, carrying a
        // FromToTargetMessage payload.
        messenger.AddMessageType(new PassToLevelRoomAction<FromToTargetMessage>(this, "readyForBattle"));
        messenger.AddMessageType(new PassToLevelRoomAction<FromToTargetMessage>(this, "invitationReceived"));
        // These handlers go on the network singleton's service-room messenger, not on this room's
        // messenger.
        PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new UserEquipmentResponseAction(this));
        PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new FriendRequestMessageAction());
        PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new AskFriendRoomIDAction());
		PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new FriendCallToBattleMessageAction(this));
		PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new AnswerToFightWithFriendMessageAction(this));
        PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(new UserNameResponseAction());

        _registeredStates = new Dictionary<string, RoomState<LevelRoom>>();
        _registeredStates["list"]                                  = new ListRoomState(this, messenger);
        _registeredStates["invitereceived"]                        = new InviteReceivedState(this, messenger);
        _registeredStates["invitesent"]                            = new InviteSentState(this, messenger);
        _registeredStates["agreeandwaiting"]                       = new WaitingState(this, messenger);
        _registeredStates["busy"]                                  = new NotInRoomState(this, messenger);
        _registeredStates["friendlist"]                            = new FriendListState(this, messenger);
        _registeredStates["friendinvitesent"]                      = new FriendInviteSentState(this, messenger);
        _registeredStates["friendinvitereceived"]                  = new FriendInviteReceivedState(this, messenger);
        _registeredStates["friendagreeandwaiting"]                 = new FriendWaitingState(this, messenger);
        _registeredStates["connectingToLevelRoom"]                 = new ConnectingToLevelRoomState(this, messenger);
        _registeredStates["tryingToSendInvite"]                    = new TryingToSendInvitationState(this, messenger);
        _registeredStates["preparingToFightWithBot"]               = new PreparingToFightWithBot(this, messenger);
        _registeredStates["connectingToLevelRomAfterMatchMaking"]  = new ConnectingToLevelRoomAfterMatchMakingState(this, messenger);
        _registeredStates["waitingUntilAnotherPlayerJoins"]        = new WaitingUntilAnotherPlayerJoinsState(this, messenger);
		// Starts in "busy" without calling its OnEnter. The first SetState then calls busy's
		// OnExit.
		CurrentState = _registeredStates["busy"];
	}

	public void DispatchPlayerAdded(SyncPlayer player)
	{
        EventDispatcher.Instance.Dispatch("playerRoomPlayerAdded", new LevelRoomPlayerAddedEventArgs(player));
	}

    public void DispatchPlayerRemoved(SyncPlayer player)
    {
        // Reuses LevelRoomPlayerAddedEventArgs, but under the removed event name.
        EventDispatcher.Instance.Dispatch("playerRoomPlayerRemoved", new LevelRoomPlayerAddedEventArgs(player));
    }

	public void OnDestroy()
	{
        // Undoes the subscription made in Start.
        PlayerIONetwork.Instance.Player.StatusChanged -= OnStatusChanged;
	}

	private void OnStatusChanged(Statuses status)
	{
		Messenger.SendMessage(new ClUpdateStatusMessage(status));
	}

	public void Start()
	{
		// Sends the current status once right away, then subscribes so that later changes are sent
		// as well.
		OnStatusChanged(PlayerIONetwork.Instance.Player.Status);
		PlayerIONetwork.Instance.Player.StatusChanged += OnStatusChanged;
	}

    public void AddPlayer(string connectUserId)
    {
        AddPlayer(connectUserId, Statuses.Ready);
    }

    /// <summary>
    /// Finds or creates the player. A player who is already listed is neither recreated nor given
    /// new bot equipment; only its equipment request and status are handled again.
    /// </summary>
    public void AddPlayer(string connectUserId, Statuses status)
	{
        SyncPlayer newPlayer = Players.Find(x => x.ConnectUserId == connectUserId);
        if (newPlayer == null)
        {
            newPlayer = new SyncPlayer(connectUserId);
            Players.Add(newPlayer);

            // This placeholder id gets fixed equipment: level 80, zero gear on six slots, mech1
            // with the black skin.
            if (connectUserId == "randomUserID")
            {
                var defaultMechContext = new UserEquipmentResponseMessage();
                defaultMechContext.ConnectUserId = connectUserId;
                defaultMechContext.GearLevel = 0;
                defaultMechContext.GearLevels = new List<uint> { 0, 0, 0, 0, 0, 0 };
                defaultMechContext.LeftWeaponIndex = 0;
                defaultMechContext.RightWeaponIndex = 0;
                defaultMechContext.Level = 80;
                defaultMechContext.UserName = "Best match";
                defaultMechContext.MechId = "mech1";
                defaultMechContext.SkinId = "black";
                newPlayer.SetEquipment(defaultMechContext);
            }

            // Bots with this prefix get a mech generated from the local player's current upgrade
            // level and body tier, so their strength tracks the player's own mech.
            if (connectUserId.StartsWith("simplebot1"))
            {
                var me = PlayerIONetwork.Instance.Player;
                var upgrade = PlayerIONetwork.Instance.Player.CurrentMechContext.UpgradeLevel;
                var tier = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Tier;
                var mechContext = ItemsConstructor<MechConstructor, MechContext>.Instance.GenerateBotMechContext((int)upgrade, (int)tier);
                var defaultMechContext = new UserEquipmentResponseMessage();        
                defaultMechContext.ConnectUserId = connectUserId;
                defaultMechContext.GearLevel = mechContext.UpgradeLevel;
                defaultMechContext.GearLevels = mechContext.WeaponUpgrades;
                defaultMechContext.LeftWeaponIndex = mechContext.LeftWeaponIndex;
                defaultMechContext.RightWeaponIndex = mechContext.RightWeaponIndex;
                // Random.Range with ints excludes the maximum, so the level falls within one of
                // the player's. For example, level 10 gives Range(9, 12), which is 9 to 11, and
                // level 1 gives Range(1, 3), which is 1 or 2.
                defaultMechContext.Level = (uint)UnityEngine.Random.Range(Math.Max(1, me.Level - 1), me.Level + 2);
                defaultMechContext.UserName = BotNameGenerator.Generate();
                // Draws new names until no listed player has the same user name, so two bots never
                // share a name.
                while(Players.FirstOrDefault(p => p.UserName == defaultMechContext.UserName) != null)
                {
                    defaultMechContext.UserName = BotNameGenerator.Generate();
                }
                defaultMechContext.MechId = mechContext.Name;
                defaultMechContext.SkinId = mechContext.SkinId;
                newPlayer.SetEquipment(defaultMechContext);
            }

            // Training targets get fixed level 1 equipment with zero gear.
            if (connectUserId.StartsWith("trainingBot"))
            {
                var defaultMechContext = new UserEquipmentResponseMessage();
                defaultMechContext.ConnectUserId = connectUserId;
                defaultMechContext.GearLevel = 0;
                defaultMechContext.GearLevels = new List<uint> { 0, 0, 0, 0, 0, 0 };
                defaultMechContext.LeftWeaponIndex = 0;
                defaultMechContext.RightWeaponIndex = 0;
                defaultMechContext.Level = 1;
                defaultMechContext.UserName = "Training Target";
                defaultMechContext.MechId = "mech1";
                defaultMechContext.SkinId = "oldrusty";
                newPlayer.SetEquipment(defaultMechContext);
            }

		}
        // Any player whose equipment is still not loaded, including one already in the list,
        // triggers an equipment request on the service room.
        if (!newPlayer.EquipmentLoaded)
        {
            Debug.Log("Send equipment request message for player " + connectUserId);
            var message = new UserEquipmentRequestMessage(connectUserId);
            PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);
        }
        // The status is set on every call, new or existing player, after the equipment handling.
        newPlayer.Status = status;
	}

    /// <summary>
    /// Unknown ids are ignored without any warning.
    /// </summary>
    public void RemovePlayer(string playerId)
    {
        Debug.Log("remove playerid");
        var player = Players.Find(x => x.ConnectUserId == playerId);
        if (player != null)
        {
            RemovePlayer(player);
        }
    }

	/// <summary>
	/// The removal event is sent only when the player was actually in the list. Otherwise a warning
	/// is logged.
	/// </summary>
	public void RemovePlayer(SyncPlayer player)
	{
        Debug.Log("remove syncplayer");
	    if (Players.Contains(player))
	    {
            Debug.Log("Player removed " + player.ConnectUserId);
			Players.Remove(player);
            DispatchPlayerRemoved(player);
	    }
	    else
	    {
            Debug.LogWarning("No player to remove");
	    }
	}

	/// <summary>
	/// Keys are connect user ids and values are cast to Statuses. Entries are merged into Players,
	/// so players missing from the dictionary stay listed.
	/// </summary>
	public void SetPlayerList(Dictionary<string, int> playerList)
	{
		Debug.Log("List of player arrived. Count of player: " + playerList.Values.Count);
		foreach (KeyValuePair<string, int> kvp in playerList)
		{
			Debug.Log(string.Format("Add player: {0} ({1})", kvp.Key, kvp.Value));
			AddPlayer(kvp.Key, (Statuses)kvp.Value);
		}
        // Reports the number of entries received in this list, not the total size of Players.
        GoogleAnalytics.SendEvent("Matchmaking", "Found Players", string.Empty, playerList.Count);
	}

	public void UpdateStatus(Statuses status)
	{
		// Changes the local player's status, not a list entry.
		PlayerIONetwork.Instance.Player.Status = status;
	}

	public void UpdatePlayerStatus(string playerId, Statuses status)
	{
        // Unknown ids are ignored.
        SyncPlayer player = Players.Find(x => x.ConnectUserId == playerId);
		if (player == null)
		{
			return;
		}
		Debug.Log("Status update for player " + playerId + status);
		player.Status = status;
	}

    /// <summary>
    /// Calls the old state's OnExit before the lookup. An unknown name then throws
    /// KeyNotFoundException after OnExit has run, leaving CurrentState as it was.
    /// </summary>
    public void SetState(string state)
    {
        Debug.Log("LEVEL ROOM STATE: " + state);
        CurrentState.OnExit();
        CurrentState = _registeredStates[state];
        CurrentState.OnEnter();
    }

    /// <summary>
    /// Looks up a state without switching to it, returning null for an unknown name.
    /// </summary>
    public RoomState<LevelRoom> StateByName(string stateName)
    {
      
        if (_registeredStates.ContainsKey(stateName))
        {
            return _registeredStates[stateName];
        }
        return null;
    }

    public void ReceiveMessage(BaseMessage message)
	{
        // What a message does depends entirely on the current state.
        CurrentState.ReceiveMessage(message);
    }
    
    public void ClickOnBackButton()
    {
        CurrentState.ClickOnBackButton();
    }

    public void UseEnergy()
    {
        RequestEnergy.SendEnergyUse(); 
    }

    public void CreateFriendFightRoom(SyncPlayer me, SyncPlayer friend)
    {
        // The id is the two connect ids joined together, for example "a1" and "b2" give "a1b2". It
        // is stored so that the friend success callback can send it on.
        var roomId = me.ConnectUserId + friend.ConnectUserId;
        _friendFightRoom = roomId;
        _friend = friend;
        CreateFightRoom(roomId, false, SuccessCreatingFriendFightRoom, ErrorCreatingFriendFightRoom);
    }

    internal void CreateFightRoom(string fromID, string targetID)
    {
        // A fresh GUID names the room. The created-room message is built before the room exists so
        // that the success callback can send it.
        var roomId = Guid.NewGuid().ToString();
        _createdFightRoomMessage = new CreatedFightRoomMessage();
        _createdFightRoomMessage.Init(roomId, fromID, targetID);
        CreateFightRoom(roomId, false, SuccessCreatingFightRoom, ErrorCreatingFightRoom);
    }
    
    internal void CreateFightRoom(string roomId, bool isBot, Callback<Connection> onSuccess, Callback<PlayerIOError> onError)
    {
        var player = PlayerIONetwork.Instance.Player;

        // Boosts are applied before the stats below are read, so the values sent include them.
        player.ApplyBoosts();

        var mechContext = player.CurrentMechContext;
        var armor = mechContext.GetArmor();
        var leftWeaponDamage = mechContext.GetLeftWeaponDamage();
        var rightWeaponDamage = mechContext.GetRightWeaponDamage();
        var leftWeaponType = (int)mechContext.Weapons[mechContext.LeftWeaponIndex].Type;
        var rightWeaponType = (int)mechContext.Weapons[mechContext.RightWeaponIndex].Type;
        // WeaponUpgrades holds two entries per weapon index: left uses index*2 and right uses
        // index*2+1. For example, weapon index 1 reads slot 2 as left and slot 3 as right.
        var leftWeaponGearLevel = mechContext.Weapons[mechContext.LeftWeaponIndex].GearLevel + mechContext.WeaponUpgrades[mechContext.LeftWeaponIndex*2];
        var rightWeaponGearLevel = mechContext.Weapons[mechContext.RightWeaponIndex].GearLevel + mechContext.WeaponUpgrades[mechContext.RightWeaponIndex*2 + 1];

        var bonusConstructor = ItemsConstructor<BonusConstructor, BonusContext>.Instance;

        // Corporation and paint bonuses fall back to 0 when no bonus context matches.
        var bController = bonusConstructor.GetContextByCorporation(mechContext.Body.Corporation);
        var corporationExperience = bController != null ? bController.Experience : 0;
        var corporationSoftCurrency = bController != null ? bController.SoftCurrency : 0;
        var bPaint = bonusConstructor.GetContextBySkin(mechContext.Body.Corporation, mechContext.SkinId);
        var paintExperience = bPaint != null ? bPaint.Experience : 0;
        var paintSoftCurrency = bPaint != null ? bPaint.SoftCurrency : 0;


        // Room data carries the level and bot mode, and join data carries the combat stats.
        // Invariant culture keeps numbers formatted the same on every device locale. Armor is sent
        // as the player's Armor plus ArmorSupportBoost.
        PlayerIONetwork.Instance.Client.Multiplayer.CreateJoinRoom(
                roomId,
                "FightRoom",
                false,
                new Dictionary<string, string>{{"Level", PlayerIONetwork.Instance.Player.Level.ToString(CultureInfo.InvariantCulture)}, { "BotMode", isBot.ToString(CultureInfo.InvariantCulture) } },
                new Dictionary<string, string>
                { 
                    {"Armor", (player.Armor+player.ArmorSupportBoost).ToString(CultureInfo.InvariantCulture) },
                    {"LeftWeaponDamage", leftWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponDamage", rightWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                    {"LeftWeaponType", leftWeaponType.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponType", rightWeaponType.ToString(CultureInfo.InvariantCulture)},
                    {"MechGearLevel", mechContext.UpgradeLevel.ToString(CultureInfo.InvariantCulture)},
                    {"LeftWeaponGearLevel", leftWeaponGearLevel.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponGearLevel", rightWeaponGearLevel.ToString(CultureInfo.InvariantCulture)},
                    {"AntiDiversion", player.AntiDiversionBoost.ToString(CultureInfo.InvariantCulture) },
                    {"BonusCorpotationExperience", corporationExperience.ToString(CultureInfo.InvariantCulture)},
                    {"BonusCorporationMoney", corporationSoftCurrency.ToString(CultureInfo.InvariantCulture)},
                    {"BonusPaintExperience", paintExperience.ToString(CultureInfo.InvariantCulture)},
                    {"BonusPaintMoney", paintSoftCurrency.ToString(CultureInfo.InvariantCulture)},
                    {"Version", MessagesID.ProtocolVersion.ToString(CultureInfo.InvariantCulture)}
                },
                onSuccess,
                onError
            );
    }

    /// <summary>
    /// Stores the connection, tells the level room which room was made, then goes to battle.
    /// </summary>
    private void SuccessCreatingFightRoom(Connection connection)
    {
        Debug.Log("Fight room has been successfully created!");

        PlayerIONetwork.Instance.FightRoomConnection = connection;
        PlayerIONetwork.Instance.FightRoomConnected = true;
        Messenger.SendMessage(_createdFightRoomMessage);
        PlayerIONetwork.Instance.GoToBattle();
    }

    private void ErrorCreatingFightRoom(PlayerIOError error)
    {
        // Clears the fight room fields, then lets the current state handle a back click.
        PlayerIONetwork.Instance.FightRoomId = null;
        PlayerIONetwork.Instance.FightRoomConnection = null;

        ClickOnBackButton();
        
        Debug.Log("Error creating fighting room! " + error.Message);

    }

    /// <summary>
    /// After storing the connection, joins the friend's service room with join data naming the
    /// friend, this room id and a true answer. Both callbacks only log, and GoToBattle runs without
    /// waiting for that join.
    /// </summary>
    public void SuccessCreatingFriendFightRoom(Connection connection)
    {
        Debug.Log("Fight room has been successfully created!");

        PlayerIONetwork.Instance.FightRoomConnection = connection;
        PlayerIONetwork.Instance.FightRoomConnected = true;
		PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(
							_friend.ServiceRoomId,
							new Dictionary<string, string>{{"AnswerToFight", _friend.ConnectUserId} , {"RoomID", _friendFightRoom},{"Answer", "true"}},
							(Connection con) => { Debug.Log("joined room to pass message"); },
				   (PlayerIOError error) => { Debug.Log("Error: " + error.Message); }
		);
		
        PlayerIONetwork.Instance.GoToBattle();
    }
	
    public void ErrorCreatingFriendFightRoom(PlayerIOError error)
    {
        // Clears the friend fields as well as the network fight room fields before the back click.
        _friendFightRoom = string.Empty;
        _friend = null;
        PlayerIONetwork.Instance.FightRoomId = null;
        PlayerIONetwork.Instance.FightRoomConnection = null;

        ClickOnBackButton();

        Debug.Log("error creating friend fight room");
    }

    public void Disconnect()
    {
        // Closes this room's messenger before announcing the disconnection with a null argument.
        Messenger.Disconnect();
        EventDispatcher.Instance.Dispatch("levelRoomDisconnected", null);
    }

	public void Connect()
	{
        // Empties the list before reconnecting, so players are filled again from the new
        // connection.
        Players.Clear();
		PlayerIONetwork.Instance.ConnectToLevelRoom();
	}
}
