/*
 * Shows an incoming fight challenge from a friend with a countdown, and sends the player's answer
 * back by joining the friend's room with the answer in the join data. Init must run before the
 * popup is used, because it sets the timer and the room and user ids that every other method
 * reads. Accepting creates or joins a fight room with the player's mech stats, then sends a "true"
 * answer and starts the battle. Declining sends a "false" answer, and so does running out of time
 * or failing to create the room.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Network;

public class CallToBattlePopup : MonoBehaviour 
{
	/// <summary>
	/// Countdown length in seconds; Init resets _timer to this value each time the popup opens.
	/// </summary>
	public static readonly float kTimer = 10;
	
	public UILabel Name;
	public UILabel Decline;
	
	private string _friendUserId;
	private string _friendRoomId;
	private string _fightRoomId;
	/// <summary>
	/// Seconds left before the challenge is declined automatically; it counts down in Update.
	/// </summary>
	private float _timer;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		_timer -= Time.deltaTime;
		
		// The cast truncates the seconds, so 3.7 seconds left shows "(3s)" and the last fraction
		// of a second shows "(0s)".
		Decline.text = string.Format("{0} ({1}s)", StringLocalization.Instance.Get("Han-Popups-decline"), (int) _timer);
		
		if (_timer > 0)
		{
			return;
		}
		
		// Once the timer reaches zero the popup declines by itself; OnDeclineClicked deactivates
		// the object, which stops further Update calls.
		OnDeclineClicked ();
	
	}

	public void Init(CallToBattlePopupEventArgs eventArgs)
	{
		_timer = kTimer;
		
		this.gameObject.SetActive(true);
		Name.text = eventArgs.FriendUsetName;
		_friendUserId = eventArgs.FriendUserId;
		_friendRoomId = eventArgs.FriendRoomId;
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		// The fight room id is the player's connect id followed by the friend's id, for example
		// "abc" + "xyz" gives "abcxyz".
		_fightRoomId = player.ConnectUserId + _friendUserId;
		// Only the first 49 characters are kept; Mathf.Min keeps Substring in range when the
		// joined id is shorter than that.
		_fightRoomId = _fightRoomId.Substring(0, Mathf.Min(49, _fightRoomId.Length));
		
		Debug.Log("Friend's ConnectId: " + _friendUserId + " friend's RoomId: " + _friendRoomId);
	}
	
	/// <summary>
	/// CreateFightRoom returns before the room exists, so the popup hides and the waiting panel
	/// shows at once; the result arrives later in SuccessCreatingFriendFightRoom or
	/// ErrorCreatingFriendFightRoom.
	/// </summary>
	public void OnAcceptClicked()
	{
		CreateFightRoom(_fightRoomId,SuccessCreatingFriendFightRoom, ErrorCreatingFriendFightRoom);
		
		this.gameObject.SetActive(false);
		
		//GA
		GoogleAnalytics.SendEvent("Friend", "Accept", string.Empty, 0);
		
		
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("WaitingPanel"));
	}
	
	public void OnDeclineClicked()
	{
        SendDeclineMessage();   
		
		//GA
		GoogleAnalytics.SendEvent("Friend", "Decline", string.Empty, 0);
		
		
		this.gameObject.SetActive(false);	
	}
    
    /// <summary>
    /// Applies boosts first so that the armor and damage values sent below include them. The room
    /// data carries level and bot mode, and the join data carries the mech stats. Every number is
    /// formatted with the invariant culture, so decimal separators do not depend on the device
    /// locale.
    /// </summary>
    internal void CreateFightRoom( string roomId,
        PlayerIOClient.Callback<PlayerIOClient.Connection> onSuccess,
        PlayerIOClient.Callback<PlayerIOClient.PlayerIOError> onError)
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;
			
        player.ApplyBoosts();
        
        MechContext context = player.CurrentMechContext;

        float leftWeaponDamage = context.GetLeftWeaponDamage();
        float rightWeaponDamage = context.GetRightWeaponDamage();
        int weaponLeftType = (int)context.Weapons[context.LeftWeaponIndex].Type;
        int weaponRightType = (int)context.Weapons[context.RightWeaponIndex].Type;
        // The left weapon adds the even upgrade slot (index*2) and the right weapon adds the odd
        // one (index*2+1); for example, weapon index 1 reads slot 2 on the left and slot 3 on the
        // right.
        uint leftWeaponGearLevel = context.Weapons[context.LeftWeaponIndex].GearLevel +
                                   context.WeaponUpgrades[context.LeftWeaponIndex * 2];
        uint rightWeaponGearLevel = context.Weapons[context.RightWeaponIndex].GearLevel +
                                    context.WeaponUpgrades[context.RightWeaponIndex * 2 + 1];

        BonusConstructor bonusManager = BonusConstructor.Instance;

        BonusContext corporationBonusContext = bonusManager.GetContextByCorporation(context.Body.Corporation);

        // When no corporation bonus exists, the experience and money bonuses are both sent as 0.
        int corporationBonusExperience = corporationBonusContext != null
                                             ? corporationBonusContext.Experience
                                             : 0;
        int corporationBonusMoney = corporationBonusContext != null
                                        ? corporationBonusContext.SoftCurrency
                                        : 0;

        BonusContext skinBonusContext = bonusManager.GetContextBySkin(context.Body.Corporation, context.SkinId);

        // The same zero fallback applies when the skin has no bonus context.
        int skinBonusExperience = skinBonusContext != null
                                      ? skinBonusContext.Experience
                                      : 0;
        int skinBonusMoney = skinBonusContext != null
                                 ? skinBonusContext.SoftCurrency
                                 : 0;
				

        PlayerIONetwork.Instance.Client.Multiplayer.CreateJoinRoom(
			roomId, 
			"FightRoom", 
			false, 
			new Dictionary<string,string>
			{
				{"Level", PlayerIONetwork.Instance.Player.Level.ToString(CultureInfo.InvariantCulture)},
                {"BotMode", "false"},
			},
			new Dictionary<string, string>
			{
                        {"Armor", (player.Armor + player.ArmorSupportBoost).ToString(CultureInfo.InvariantCulture)},
                        {"LeftWeaponDamage", leftWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                        {"RightWeaponDamage", rightWeaponDamage.ToString(CultureInfo.InvariantCulture)},
                        {"LeftWeaponType", weaponLeftType.ToString(CultureInfo.InvariantCulture)},
                        {"RightWeaponType", weaponRightType.ToString(CultureInfo.InvariantCulture)},
                        {"MechGearLevel", context.UpgradeLevel.ToString(CultureInfo.InvariantCulture)},
                        {"LeftWeaponGearLevel", leftWeaponGearLevel.ToString(CultureInfo.InvariantCulture)},
                        {"RightWeaponGearLevel", rightWeaponGearLevel.ToString(CultureInfo.InvariantCulture)},
                        {"AntiDiversion", player.AntiDiversionBoost.ToString(CultureInfo.InvariantCulture)},
                        {"BonusCorpotationExperience", corporationBonusExperience.ToString(CultureInfo.InvariantCulture)},
                        {"BonusCorporationMoney", corporationBonusMoney.ToString(CultureInfo.InvariantCulture)},
                        {"BonusPaintExperience", skinBonusExperience.ToString(CultureInfo.InvariantCulture)},
                        {"BonusPaintMoney", skinBonusMoney.ToString(CultureInfo.InvariantCulture)},
			            {"Version", MessagesID.ProtocolVersion.ToString(CultureInfo.InvariantCulture)},
			}, onSuccess, onError);
    }

	/// <summary>
	/// Stores the fight connection, then tells the friend to join by sending the fight room id with
	/// Answer "true". GoToBattle is called right after JoinRoom is issued, without waiting for its
	/// callbacks.
	/// </summary>
	public void SuccessCreatingFriendFightRoom(PlayerIOClient.Connection connection)
	{
		
		Debug.Log("Fight room has been successfully created!");
        SyncPlayer player = PlayerIONetwork.Instance.Player;

		PlayerIONetwork.Instance.FightRoomConnection = connection;
		PlayerIONetwork.Instance.FightRoomConnected = true;
		
		PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(
             _friendRoomId,
			new Dictionary<string,string>
            {
				{"AnswerToFight", _friendUserId},
                {"RoomID", _fightRoomId},
                {"UserName", player.UserName},
                {"Answer", "true"}
            },
            (PlayerIOClient.Connection con) =>
            {
               Debug.Log("Joined room to pass message");
            },
            (PlayerIOClient.PlayerIOError error)=>
            {
				Debug.Log("Error: " + error.Message);
			});
		
		PlayerIONetwork.Instance.GoToBattle();
	}
	
	/// <summary>
	/// Sends the friend a decline and returns to the panel that was shown before OnAcceptClicked
	/// switched to the waiting panel.
	/// </summary>
	public void ErrorCreatingFriendFightRoom(PlayerIOClient.PlayerIOError error)
	{
		Debug.Log("error creating friend fight room " + error.ToString());
		
		SendDeclineMessage();
		EventDispatcher.Instance.Dispatch("switchPanelToPreviousPanel", System.EventArgs.Empty);
	}
    
    /// <summary>
    /// The answer travels only as join data for the friend's room; the connection that comes back
    /// is logged and not kept.
    /// </summary>
    private void SendDeclineMessage()
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;
        
        PlayerIONetwork.Instance.Client.Multiplayer.JoinRoom(
            _friendRoomId,
			new Dictionary<string,string>
            {
				{"AnswerToFight", _friendUserId},
                {"RoomID", _fightRoomId},
                {"UserName", player.UserName},
                {"Answer", "false"}
            },
            (PlayerIOClient.Connection connection) =>
            {
               Debug.Log("Joined room to pass message");
            },
            (PlayerIOClient.PlayerIOError error)=>
            {
				Debug.Log("Error: " + error.Message);
			});
    }
}
