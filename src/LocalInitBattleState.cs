/*
 * Training setup state that runs without a fight room. On entry it logs a training view, resets
 * boosts and enables the training UI. It then dispatches "playerConnected" twice: for the local
 * player and for a locally controlled bot with ID "train-bot". Equipment is answered locally: each
 * "playerAdded" builds an EquipmentResponseEventArgs from the player's mech, which is replaced by
 * a fixed mech at some tutorial steps, and dispatches "equipmentReceived". The second constructed
 * robot switches to FightBattleState.
 */
using System;
using Assets.Scripts.Network;
using UnityEngine;

public class LocalInitBattleState : IBattleFieldState
{
    /// <summary>
    /// Counts "robotConstructed" events; it is reset on entry, and the fight starts at two.
    /// </summary>
    private int _numberOfConstructedRobots;

    public LocalInitBattleState(BattleField battleField)
    {
        BattleField = battleField;
    }

    private void OnRobotConstructed(EventArgs obj)
    {
        _numberOfConstructedRobots++;
        Debug.Log("Robot constructed " + _numberOfConstructedRobots);
        if (_numberOfConstructedRobots == 2)
        {
            BattleField.ChangeState(new FightBattleState(BattleField));
        }
    }

    public BattleField BattleField { get; private set; }

    #region IBattleFieldState Members

    /// <summary>
    /// Boosts are reset before the robots are built. Handlers are registered before the two
    /// "playerConnected" dispatches, so both players are handled by this state.
    /// </summary>
    public void OnEnter()
    {
        GoogleAnalytics.SendView("Training");
        PlayerIONetwork.Instance.Player.ResetBoosts();
        EventDispatcher.Instance.Dispatch("enableTrainingUI", EventArgs.Empty);
        _numberOfConstructedRobots = 0;
        EventDispatcher.Instance.AddEventHandler("equipmentReceived", OnEquipmentReceived);
        EventDispatcher.Instance.AddEventHandler("playerConnected", OnPlayerConnected);
        EventDispatcher.Instance.AddEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.AddEventHandler("robotConstructed", OnRobotConstructed);
        EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnHangarButtonClick);

        PlayerConnectedEventArgs args = new PlayerConnectedEventArgs()
        {
            ConnectUserID = PlayerIONetwork.Instance.Client.ConnectUserId
        };
        EventDispatcher.Instance.Dispatch("playerConnected", args);

        // The bot's behavior is set explicitly to LocalControl, so OnPlayerConnected gives it a
        // LocalControlBehavior and names it "Enemy".
        PlayerConnectedEventArgs argsBot = new PlayerConnectedEventArgs()
        {
            Behavior = BehaviorType.LocalControl,
            ConnectUserID = "train-bot"
        };
        EventDispatcher.Instance.Dispatch("playerConnected", argsBot);

        // Switches the shooting range to battle movement after both connection events have been
        // dispatched.
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs() { NewState = MovementState.Battle });
    }

    public void Update()
    {
    }

    /// <summary>
    /// Removes the same five handlers OnEnter added. There is no connection handler to detach in
    /// training.
    /// </summary>
    public void OnExit()
    {
        EventDispatcher.Instance.RemoveEventHandler("equipmentReceived", OnEquipmentReceived);
        EventDispatcher.Instance.RemoveEventHandler("playerConnected", OnPlayerConnected);
        EventDispatcher.Instance.RemoveEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.RemoveEventHandler("robotConstructed", OnRobotConstructed);
        EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnHangarButtonClick);
    }

    /// <summary>
    /// Uses the same placement rules as the networked setup. The cockpit sprite is not changed here
    /// because OnPlayerAdded already sets it before dispatching.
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
                var whealth = new SyncPlayer(responseArgs.ConnectUserId);
                whealth.SetEquipment(responseArgs);
                BattleField.EnemyPlayer = whealth;
            }
            else if (connectedPlayer.Behavior is DirectControlBehavior)
            {
                connectedPlayer.Robot = RobotConstructor.ConstructPlayerRobot(responseArgs, BattleField.PlayerPrefab,
                    BattleField.Camera, connectedPlayer);
                connectedPlayer.Robot.transform.position = BattleField.PlayerPosition.position;
                BattleField.Player = connectedPlayer;
            }
            else if (connectedPlayer.Behavior is RemoteControlBehavior)
            {
                connectedPlayer.Robot = RobotConstructor.Construct(responseArgs, connectedPlayer);
                connectedPlayer.Robot.transform.position = BattleField.RobotPosition.position;
                BattleField.Enemy = connectedPlayer;

                var whealth = new SyncPlayer(responseArgs.ConnectUserId);
                whealth.SetEquipment(responseArgs);
                BattleField.EnemyPlayer = whealth;
            }

            connectedPlayer.Robot.transform.parent = connectedPlayer.transform;


            UnityEngine.Debug.Log("Robot Added");

            EventDispatcher.Instance.Dispatch("robotConstructed",
                new RobotConstructedEventArgs() { Player = connectedPlayer });
        }
        else
        {
            UnityEngine.Debug.Log("Can't find player");
        }
    }

    /// <summary>
    /// For any added player, the reply uses the local player's mech, level and user name, and only
    /// ConnectUserId comes from the added player. So a bot added this way mirrors the local
    /// player's equipment.
    /// </summary>
    public void OnPlayerAdded(EventArgs args)
    {
        var player = PlayerIONetwork.Instance.Player;
        PlayerAddedEventArgs playerAddedArgs = (PlayerAddedEventArgs)args;
        EquipmentResponseEventArgs argsx = new EquipmentResponseEventArgs();
        var step = (TutorialSteps) PlayerPrefs.GetInt("TutorialStep", (int) TutorialSteps.NotStarted);
        var mech = player.CurrentMechContext;

        // At FightStep1 and FightStep6 a catalogue mech replaces the player's own. It gets a fixed
        // skin and six zero upgrade entries, enough for weapon indices 0 to 2 at two entries each,
        // with weapon 0 in both slots.
        if (step == TutorialSteps.FightStep1 || step == TutorialSteps.FightStep6)
        {
            var con = ItemsConstructor<MechConstructor, MechContext>.Instance;
            mech = con.GetContext("mech1");
            mech.SkinId = "oldrusty";
            mech.WeaponUpgrades.Clear();
            for (int i = 0; i < 6; i++)
            {
                mech.WeaponUpgrades.Add(0);
            }
            mech.LeftWeaponIndex = 0;
            mech.RightWeaponIndex = 0;
        }
        else if (step == TutorialSteps.FightStep12)
        {
            var con = ItemsConstructor<MechConstructor, MechContext>.Instance;
            mech = con.GetContext("legion-mk1");
            mech.SkinId = "legionBasic";
            mech.WeaponUpgrades.Clear();
            for (int i = 0; i < 6; i++)
            {
                mech.WeaponUpgrades.Add(0);
            }
            mech.LeftWeaponIndex = 1;
            mech.RightWeaponIndex = 1;
        }
        else if (step == TutorialSteps.FightStep13)
        {
            var con = ItemsConstructor<MechConstructor, MechContext>.Instance;
            mech = con.GetContext("legion-mk2");
            mech.SkinId = "legionBasic";
            mech.WeaponUpgrades.Clear();
            for (int i = 0; i < 6; i++)
            {
                mech.WeaponUpgrades.Add(0);
            }
            mech.LeftWeaponIndex = 2;
            mech.RightWeaponIndex = 2;
        }

        // The cockpit sprite follows the chosen mech's corporation and is set on every call. Each
        // call picks the mech the same way, so every call sets the same sprite.
        var corpo = mech.Body.Corporation;
        BattleField.ChangeCockpitSprite(corpo);

        argsx.MechContext = mech;
        argsx.ConnectUserId = playerAddedArgs.Player.PlayerID;
        argsx.Level = player.Level;
        argsx.UserName = player.UserName;
        // Feeds the reply back through the dispatcher to this state's OnEquipmentReceived,
        // standing in for a server response.
        EventDispatcher.Instance.Dispatch("equipmentReceived", argsx);
    }

    /// <summary>
    /// Same as the networked setup: the event's behavior value picks the controller and the object
    /// name, defaulting to the args' default behavior for the local player.
    /// </summary>
    public void OnPlayerConnected(EventArgs args)
    {
        PlayerConnectedEventArgs playerConnectedArgs = (PlayerConnectedEventArgs)args;

        GameObject go = new GameObject("BattlePlayer");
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
    /// Training has no connection to close, so retreat only loads the Hangar and unloads unused
    /// assets.
    /// </summary>
    private void OnHangarButtonClick(EventArgs obj)
    {
        AssetBundleManager.LoadScenes("Hangar");
        Resources.UnloadUnusedAssets();
    }

    #endregion
}
