/*
 * This is the first battle state, and it chooses between a local training fight and a networked
 * fight room. Training hands over to LocalInitBattleState at once. Otherwise it records an
 * analytics dimension, then either joins the fight room or reuses an existing connection. It then
 * wires a Messenger with the fight-room message handlers and moves to InitBattleState. The join
 * sends the player's level and bot mode as room data and the mech's combat stats as join data, all
 * formatted with the invariant culture.
 */
using Assets.Scripts.Network;
using PlayerIOClient;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

class ConnectingBattleState : IBattleFieldState
{
	public BattleField BattleField { get; private set; }

	public ConnectingBattleState(BattleField battleField)
	{
		BattleField = battleField;
	}

	public void OnEnter()
	{
		var network = PlayerIONetwork.Instance;
	    // Both power-up slot counters are reset on every entry, so values from a previous fight do
	    // not carry over.
	    ShutdownWeaponPowerUp.LastSlot = 0;
        ShutdownWeaponPowerUp.LastEnemySlot = 0;
        // The training flag is one-shot: it is cleared after switching states, so the next battle
        // takes the network path unless it is set again.
        if (network.IsTrain)
	    {
            BattleField.ChangeState(new LocalInitBattleState(BattleField));
	        network.IsTrain = false;
            return;
	    }
      
      // The first free fight is flagged only once the tutorial is done, and it is saved to the
      // database only the first time because the flag is checked before writing.
      if (PlayerPrefs.GetInt("TutorialStep", (int)TutorialSteps.NotStarted) == (int) TutorialSteps.Done
          && !PlayerIONetwork.Instance.Player.FirstFreeFightDone)
      {
        PlayerIONetwork.Instance.Player.FirstFreeFightDone = true;
        PlayerIONetwork.Instance.Player.SaveToDb();
      }
		// An existing fight room connection is reused directly, which skips both the join and the
		// analytics dimension.
		if (!network.FightRoomConnected)
		{
			if (network.IsBot)
			{
			    GoogleAnalytics.SendDimension(5, "Bot");
			}
			else
			{
				GoogleAnalytics.SendDimension(5, "Player");
			}
			// IsBot is read for this join and then cleared, so it applies to one connection
			// attempt only.
			ConnectToRoom(network.FightRoomId, network.IsBot);
			network.IsBot = false;
		}
		else
		{
			OnSuccessConnection(network.FightRoomConnection);
		}
		
	}

	public void Update()
	{
	}

	/// <summary>
	/// A refused join goes back to the Hangar with the connection failure flagged, as a dropped
	/// fight room does; there is no retry.
	/// </summary>
	private void OnErrorCallback(PlayerIOError error)
	{
		Debug.Log("Error Joining Fighting Room: " + error);
		PlayerIONetwork.Instance.FightRoomId = null;
		PlayerIONetwork.Instance.IsConnectionFailed = true;
		AssetBundleManager.LoadScenes("Hangar");
	}

	/// <summary>
	/// Runs both for a reused connection and as the CreateJoinRoom success callback. It stores the
	/// connection and a new Messenger on the shared network singleton and hooks BattleField's
	/// disconnect handler. It registers every fight-room message action before switching to
	/// InitBattleState, so handlers exist before that state starts sending requests.
	/// </summary>
	void OnSuccessConnection(Connection connection)
	{
		Debug.Log("Joined Fighting Room.");

	    PlayerIONetwork.Instance.LevelRoom.SetState("busy");

		PlayerIONetwork.Instance.FightRoomConnection = connection;
		PlayerIONetwork.Instance.FightRoomMessenger = new Messenger(connection, "FightRoom");
		PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect += BattleField.OnFightRoomDisconect;
		var messenger = PlayerIONetwork.Instance.FightRoomMessenger;
		messenger.AddMessageType(new PlayerJoinedFightRoomAction());
		messenger.AddMessageType(new PlayerLeftFightRoomAction());
		messenger.AddMessageType(new StartShootingMessageAction());
		messenger.AddMessageType(new StopShootingAction());
		messenger.AddMessageType(new PlayerHittedMessageAction());
		messenger.AddMessageType(new EndMessageAction());
		messenger.AddMessageType(new PlayerHealthAction());
		messenger.AddMessageType(new PowerUpAction());
		messenger.AddMessageType(new EnemyStatsAction());
		messenger.AddMessageType(new UserFightEquipmentResponseAction());
		messenger.AddMessageType(new RequestBotEquipmentAction());
	    messenger.AddMessageType(new TextReceiveAction());

        BattleField.ChangeState(new InitBattleState(BattleField));
	}

	/// <summary>
	/// Does nothing when there is no Client, which leaves the state with no transition. Otherwise
	/// boosts are applied first, so the armor and weapon values sent below include them.
	/// </summary>
	private void ConnectToRoom(string roomId, bool isBot)
	{
	    if (PlayerIONetwork.Instance.Client != null)
	    {
	        var player = PlayerIONetwork.Instance.Player;
            player.ApplyBoosts();
            var context = player.CurrentMechContext;
            float leftWeaponDamage = context.GetLeftWeaponDamage();
            float rightWeaponDamage = context.GetRightWeaponDamage();
            int leftWeaponType = (int)context.Weapons[context.LeftWeaponIndex].Type;
            int rightWeaponType = (int)context.Weapons[context.RightWeaponIndex].Type;

	        // WeaponUpgrades holds two entries per weapon index: the even entry is added for the
	        // left slot and the odd one for the right. For example, left index 1 reads entry 2 and
	        // right index 1 reads entry 3.
	        uint leftWeaponLevel = context.Weapons[context.LeftWeaponIndex].GearLevel +
	                               context.WeaponUpgrades[context.LeftWeaponIndex*2];
			uint rightWeaponLevel = context.Weapons[context.RightWeaponIndex].GearLevel +
	                                context.WeaponUpgrades[context.RightWeaponIndex * 2 + 1];

            var bonusCon = ItemsConstructor<BonusConstructor, BonusContext>.Instance;
            var corpContext = bonusCon.GetContextByCorporation(context.Body.Corporation);

            // A missing corporation or skin bonus context counts as a zero bonus instead of
            // failing.
            var bonusCorpExp = corpContext != null ? corpContext.Experience : 0;
            var bonusCorpGold = corpContext != null ? corpContext.SoftCurrency : 0;

	        var skinContext = bonusCon.GetContextBySkin(context.Body.Corporation, context.SkinId);
            
            var bonusPaintExp = skinContext != null ? skinContext.Experience : 0;
            var bonusPaintGold = skinContext != null ? skinContext.SoftCurrency : 0;

            // Room data carries the level and bot mode. Join data carries armor plus the support
            // boost, each weapon's damage, type and gear level, the mech upgrade level,
            // anti-diversion boost, corporation and paint bonuses, and the protocol version.
            PlayerIONetwork.Instance.Client.Multiplayer.CreateJoinRoom(
                roomId,
                "FightRoom",
                false,
                new Dictionary<string, string>
                {
                    {"Level", PlayerIONetwork.Instance.Player.Level.ToString(CultureInfo.InvariantCulture)},
                    {"BotMode", isBot.ToString(CultureInfo.InvariantCulture)}
                },
                new Dictionary<string, string>
                {
                    {
                        "Armor",
                        (player.Armor + player.ArmorSupportBoost).ToString(
                            CultureInfo.InvariantCulture)
                    },
                    {"LeftWeaponDamage", leftWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponDamage", rightWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                    {"LeftWeaponType", leftWeaponType.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponType", rightWeaponType.ToString(CultureInfo.InvariantCulture)},
                    {"MechGearLevel", context.UpgradeLevel.ToString(CultureInfo.InvariantCulture)},
                    {"LeftWeaponGearLevel", leftWeaponLevel.ToString(CultureInfo.InvariantCulture)},
                    {"RightWeaponGearLevel", rightWeaponLevel.ToString(CultureInfo.InvariantCulture)},
                    {"AntiDiversion", player.AntiDiversionBoost.ToString(CultureInfo.InvariantCulture)},
                    {"BonusCorpotationExperience", bonusCorpExp.ToString(CultureInfo.InvariantCulture)},
                    {"BonusCorporationMoney", bonusCorpGold.ToString(CultureInfo.InvariantCulture)},
                    {"BonusPaintExperience", bonusPaintExp.ToString(CultureInfo.InvariantCulture)},
                    {"BonusPaintMoney", bonusPaintGold.ToString(CultureInfo.InvariantCulture)},
                    {"Version", MessagesID.ProtocolVersion.ToString(CultureInfo.InvariantCulture)}
                },
                OnSuccessConnection,
                OnErrorCallback
                );
	    }
	}

	public void OnExit()
	{
	}
}
