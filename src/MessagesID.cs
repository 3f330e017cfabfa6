/*
 * Holds the type strings that name each message sent or received over the Player.IO connections,
 * plus two version numbers. The string value is what travels on the wire, so the other end must
 * use the same text: renaming a constant is harmless, but changing its value is not.
 * PlayerIONetwork uses Ping as the type of its keep-alive message and sends ProtocolVersion in its
 * version check.
 */
using System;

public class MessagesID
{
    public const uint BalanceVersion = 0u;
    /// <summary>
    /// Sent in the AskVersionMessage that PlayerIONetwork sends as soon as the player's database
    /// object has loaded.
    /// </summary>
    public const uint ProtocolVersion = 0x19u;
    public const string LeaderboardRequest = "pl_rq_lb";
    public const string LeaderboardAnswer = "sv_lb_answer";
    public const string PlayerEquipment = "pl_equipment";
    public const string StandartPlayerJoined = "join";
    public const string PlayerJoined = "pl_jnd";
    public const string PlayerLeft = "pl_lft";
    public const string P2P = "p2p";
    public const string PlayerInfo = "pl_inf";
    public const string PlaerReady = "pl_rdy";
    public const string PlayerShooting = "pl_shtn";
    public const string PlayerStoppedShooting = "pl_stp_shtn";
    public const string PlayerSingleShoot = "pl_sngl_sht";
    public const string PlayerHit = "pl_ht";
    public const string PlayerKill = "pl_kl";
    public const string PlayerPowerUpUsed = "pl_pwrup";
    public const string PlayerWin = "pl_iwn";
    public const string RequestBotEquipment = "bt_request_bot_equipment";
    public const string BotEquipment = "bt_bot_equipment";
    public const string Endgame = "sv_endgassme";
    public const string TextMessage = "sv_text_message";
    public const string StatusChanged = "sv_status";
    public const string LevelChanged = "sv_levelChanged";
    public const string ConnectID = "sv_connectId";
    public const string PlayerList = "sv_playerlist";
    public const string InviteToBattle = "sv_inviteToBattle";
    public const string Invitation = "sv_invitationToBattle";
    public const string Agree = "sv_agree";
    public const string Cancel = "sv_cancel";
    public const string PlayerJoinLevelRoom = "pl_jnd_lr";
    public const string PlayerHealth = "sv_health";
    public const string RequestEquipment = "pl_rq_eq";
    public const string LeaderboardSendRecord = "pl_send_record";
    public const string CreateRoom = "pl_create_room";
    public const string AskVersion = "pl_ask_version";
    public const string ChangeRelation = "pl_change_relation";
    public const string ChangeRelationAnswer = "pl_change_relation_answer";
    public const string FriendList = "pl_friend_list";
    public const string AddFriendsList = "pl_add_friends_list";
    public const string UserEquipmentRequest = "pl_user_eq_rq";
    public const string UserEquipmentResponse = "pl_user_eq_rp";
    public const string FriendRequestMessage = "sv_fr_rq";
    public const string FindFriendByUsername = "sv_find_friend";
    public const string ChangeNick = "pl_change_nick";

    public const string AskFriendRoomID = "pl_ask_room";

    public const string FriendCallToBattle = "pl_call_to_battle";

    public const string AnswerToFightWithFriend = "pl_answer_to_friend";

    public const string Energy = "pl_energy_used";

    public const string PlayerStats = "pl_stats";

    public const string NewItemInstalled = "pl_item_installed";

    public const string CheckFriendRequests = "pl_ch_fr_rqs";

    public const string AskRoomID = "pl_ask_room_id";

    public const string LeaderboardAskRank = "sv_lb_ask_rank";
    public const string LeaderboardAskRankForPlayers = "sv_lb_ask_rank_for_players";
    public const string LeaderboardAskRankForPlayersAnswer = "sv_lb_ask_rank_for_players_answer";
    public const string PowerUp = "pl_powerup";
    public const string PowerUpEnd = "pl_powerup_end";
    public const string LeaderboardRequestRankForPlayer = "pl_ld_rq_rk_f_pl";
    public const string MatchTime = "matchTime";
    public const string MatchAskOpponent = "matchAskOpponent";
    public const string PlayerNotFound = "matchPlayerNotFound";
    public const string EnergyAddMessage = "energyAddMessage";
    public const string InvitationReceived = "invitationReceived";

    public const string ReadyForBattle = "readyForBattle";
    public const string UserNameRequest = "userNameRequest";
    public const string UserNameResponse = "userNameResponse";


    /// <summary>
    /// PlayerIONetwork.Ping sends a message of this type on the service room connection, and
    /// FixedUpdate resends it while no answer comes.
    /// </summary>
    public const string Ping = "ping";
    public const string Pong = "pong";

    /// <summary>
    /// Inside this class the simple name DateTime means this string constant, not System.DateTime,
    /// because a member's own name is found first; code added here must write System.DateTime in
    /// full.
    /// </summary>
    public const string DateTime = "dateTime";
}
