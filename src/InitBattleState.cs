/*
 * Networked setup state that builds both robots before the fight. Entering it creates the local
 * player by dispatching "playerConnected", and each "playerAdded" makes this state request that
 * player's equipment from the fight room. Each "equipmentReceived" builds a robot placed by the
 * player's behavior, and the second "robotConstructed" switches to FightBattleState. A server
 * disconnect or the retreat button returns to the Hangar.
 */
using Assets.Scripts.Network;
using PlayerIOClient;
using System;

public class InitBattleState : IBattleFieldState
{
    /// <summary>
    /// Counts "robotConstructed" events; it is reset on entry, and the fight starts when it reaches
    /// two.
    /// </summary>
    private int _numberOfConstructedRobots;

    public InitBattleState(BattleField battleField)
	{
		BattleField = battleField;
	}

    private void OnRobotConstructed(EventArgs obj)
    {
        _numberOfConstructedRobots++;
        if (_numberOfConstructedRobots == 2)
        {
            BattleField.ChangeState(new FightBattleState(BattleField));
        }
    }

	public BattleField BattleField { get; private set; }

	#region IBattleFieldState Members

	/// <summary>
	/// Handlers are registered before "playerConnected" is dispatched, so this state handles the
	/// player that dispatch creates. The disconnect handler attaches to the live fight room
	/// connection, which must already exist.
	/// </summary>
	public void OnEnter()
	{
	    _numberOfConstructedRobots = 0;
		EventDispatcher.Instance.AddEventHandler("equipmentReceived", OnEquipmentReceived);
		EventDispatcher.Instance.AddEventHandler("playerConnected", OnPlayerConnected);
		EventDispatcher.Instance.AddEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.AddEventHandler("robotConstructed", OnRobotConstructed);
		EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnHangarButtonClick);
		UnityEngine.Debug.Log("Create local player");
		// Behavior is left at the default value of PlayerConnectedEventArgs.
		PlayerConnectedEventArgs args = new PlayerConnectedEventArgs() {ConnectUserID = PlayerIONetwork.Instance.Client.ConnectUserId};
		EventDispatcher.Instance.Dispatch("playerConnected", args);
        PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect += this.OnDisconnect;
	}
    
	public void Update()
	{
	}

	/// <summary>
	/// Mirrors OnEnter. FightRoomConnection must still be non-null here for the handler to be
	/// detached.
	/// </summary>
	public void OnExit()
	{
		EventDispatcher.Instance.RemoveEventHandler("equipmentReceived", OnEquipmentReceived);
		EventDispatcher.Instance.RemoveEventHandler("playerConnected", OnPlayerConnected);
		EventDispatcher.Instance.RemoveEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.RemoveEventHandler("robotConstructed", OnRobotConstructed);
		EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnHangarButtonClick);
        PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= this.OnDisconnect;
	}


    /// <summary>
    /// Closes the connection and messenger if they are still set, loads the Hangar, and asks it to
    /// show the connection-failed popup.
    /// </summary>
    public void OnDisconnect(object sender, String message)
    {
		if (PlayerIONetwork.Instance.FightRoomConnection != null)
		{
			 PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
			 PlayerIONetwork.Instance.FightRoomMessenger.Disconnect();
		}
		AssetBundleManager.LoadScenes("Hangar");
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.ConnectionFailedPopup));
    }

	/// <summary>
	/// Looks up the player by connect user ID, and unknown IDs are only logged. Local and remote
	/// players become the enemy robot at RobotPosition, with a SyncPlayer holding its equipment.
	/// The direct-control player sets the cockpit sprite for its corporation and gets a robot built
	/// from the player prefab and camera at PlayerPosition.
	/// </summary>
	public void OnEquipmentReceived(EventArgs args)
	{
		EquipmentResponseEventArgs responseArgs = args as EquipmentResponseEventArgs;

		BattlePlayer connectedPlayer = BattleField.FindPlayerByID(responseArgs.ConnectUserId);

		if (connectedPlayer != null)
		{
			if (connectedPlayer.Behavior is LocalControlBehavior)
			{
				connectedPlayer.Robot = RobotConstructor.Construct(responseArgs, connectedPlayer);
				connectedPlayer.Robot.transform.position = BattleField.RobotPosition.position;
				BattleField.Enemy = connectedPlayer;
                var whealth = new Assets.Scripts.Network.SyncPlayer(responseArgs.ConnectUserId);
                whealth.SetEquipment(responseArgs);
				BattleField.EnemyPlayer = whealth;
			}
			else if (connectedPlayer.Behavior is DirectControlBehavior)
			{
				var mechContext = responseArgs.MechContext;
			    var corpo = mechContext.Body.Corporation;
                BattleField.ChangeCockpitSprite(corpo);
				connectedPlayer.Robot = RobotConstructor.ConstructPlayerRobot(responseArgs, BattleField.PlayerPrefab, BattleField.Camera, connectedPlayer);
				connectedPlayer.Robot.transform.position = BattleField.PlayerPosition.position;
				BattleField.Player = connectedPlayer;
			}
			else if (connectedPlayer.Behavior is RemoteControlBehavior)
			{
				connectedPlayer.Robot = RobotConstructor.Construct(responseArgs, connectedPlayer);
				connectedPlayer.Robot.transform.position = BattleField.RobotPosition.position;
				BattleField.Enemy = connectedPlayer;

			    var whealth = new Assets.Scripts.Network.SyncPlayer(responseArgs.ConnectUserId);
                whealth.SetEquipment(responseArgs);
			    BattleField.EnemyPlayer = whealth;
			}

			// Parents the robot under its BattlePlayer object, so it moves with that object.
			connectedPlayer.Robot.transform.parent = connectedPlayer.transform;

			
			UnityEngine.Debug.Log("Robot Added");

			// This dispatch feeds the count kept by OnRobotConstructed.
			EventDispatcher.Instance.Dispatch("robotConstructed", new RobotConstructedEventArgs() { Player = connectedPlayer });
		}
		else
		{
			UnityEngine.Debug.Log("Can't find player");
		}
	}

	/// <summary>
	/// Sends an equipment request for the added player's ID over the fight room connection.
	/// </summary>
	public void OnPlayerAdded(EventArgs args)
	{
		PlayerAddedEventArgs playerAddedArgs = (PlayerAddedEventArgs)args;
		UserEquipmentRequestMessage equipmentRequest = new UserEquipmentRequestMessage();
		equipmentRequest.TargetID = playerAddedArgs.Player.PlayerID;
		PlayerIONetwork.Instance.FightRoomConnection.Send(equipmentRequest.GetMessage());
	}

	/// <summary>
	/// Creates a GameObject with a BattlePlayer and picks its controller from the event's behavior.
	/// Direct control is named "Player", and remote or local control is named "Enemy".
	/// </summary>
	public void OnPlayerConnected(EventArgs args)
	{
		PlayerConnectedEventArgs playerConnectedArgs = (PlayerConnectedEventArgs)args;

		UnityEngine.GameObject go = new UnityEngine.GameObject("BattlePlayer");
		BattlePlayer player = go.AddComponent<BattlePlayer>();
		player.PlayerID = playerConnectedArgs.ConnectUserID;
		switch (playerConnectedArgs.Behavior)
		{
			case BehaviorType.DirectControl:
				player.Behavior = new DirectControlBehavior(player);
				go.name = "Player";
				break;
			case BehaviorType.RemoteControl:
				player.Behavior = new RemoteControlBehavior(player);
				go.name = "Enemy";
				break;
			case BehaviorType.LocalControl:
				player.Behavior = new LocalControlBehavior(player);
				go.name = "Enemy";
				break;
		}

		BattleField.AddPlayer(player);
	}

    /// <summary>
    /// Removes both disconnect handlers before disconnecting, so leaving on purpose does not
    /// trigger the connection-failed path.
    /// </summary>
    private void OnHangarButtonClick(EventArgs obj)
    {
        PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= this.BattleField.OnFightRoomDisconect;
        PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= this.OnDisconnect;
        PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
		AssetBundleManager.LoadScenes("Hangar");
		UnityEngine.Resources.UnloadUnusedAssets();
    }

    #endregion
}
