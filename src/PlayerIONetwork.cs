/*
 * Keeps one shared client link to Player.IO. Login through Connect, ConnectViaFacebook or the
 * registration in OnError ends in OnSuccessConnectionToServer, which joins the service room. That
 * join loads the player's database object and sends the protocol version. OnVersionIsCorrect then
 * creates LevelRoom and MatchingRoom with no connection, and later room joins give them live ones.
 * FixedUpdate, driven by the PlayerIOObject component, drains each messenger's queue. It also runs
 * a ping loop over the service room, which leads to the Disconnected scene after long silence.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;
using Assets.Scripts.Network;

public class PlayerIONetwork
{

    #region Game Settings
    private const string GameID = "YOUR_GAME_ID";
    private const string DevelopmentServerIP = "192.168.207.128";//your dev server ip
    #endregion

    private static PlayerIONetwork _instance = null;

    public Client Client;

    public bool Development = false;

    public bool FightRoomConnected = false;
    public Connection FightRoomConnection = null;
	public string Serviceroomid = string.Empty;

    public string FightRoomId = null;

    public bool IsBot = false;

    public bool IsTrain = false;

    public bool IsNewBattle = false;

    public bool IsConnectionFailed = false;
    public bool NeedToShowRateUs = false;

    public LevelRoom LevelRoom = null;
    public MatchingRoom MatchingRoom = null;

    /// <summary>
    /// Invoked by ConnectionToLevelRoomCallback after each level room join, so it must not be null
    /// at that point.
    /// </summary>
    public Action LevelRoomConnected = null;

    /// <summary>
    /// The PlayerIOObject component whose FixedUpdate drives this class and which runs the delayed
    /// reconnect coroutine. It is created in Start.
    /// </summary>
    PlayerIOObject NetworkObject = null;
    public SyncPlayer Player = null;

    public Messenger FightRoomMessenger = null;
    public Messenger LevelRoomMessenger = null;
    public Messenger MatchingRoomMessenger = null;
    public Messenger ServiceRoomMessenger = null;

    private string _nickname;
    private string _password;

    public bool FBInited = false;

    /// <summary>
    /// Gives the wait before each service room retry. It is reset on every successful service room
    /// join, so the delays start over.
    /// </summary>
    public ExponentialBackOff BackOff;
    /// <summary>
    /// Stays 0 until the first ping is sent, which keeps the resend branch of FixedUpdate idle
    /// before then.
    /// </summary>
    private float _lastPing = 0;
    private float _lastPong = 0;

    /// <summary>
    /// Seconds between pings, and also how long a ping may go unanswered before it is resent.
    /// </summary>
    private readonly float _pingDelay = 5.0f;

    /// <summary>
    /// Counts resent pings that got no pong. OnSuccessServiceRoomConnection also reads it and loads
    /// the player object only when it is 0.
    /// </summary>
    private int _attempt = 0;

    private float _lag = 0;

    /// <summary>
    /// True once the last ping has been answered. It is set true on each service room join, so the
    /// first ping goes out after _pingDelay.
    /// </summary>
    bool pong = false;
    float _sinseLastPing = 0;

    private PlayerIONetwork()
    {
    }

    /// <summary>
    /// Created on first access. _instance is assigned before Start runs, so any read of Instance
    /// during Start returns this same object instead of building a second one.
    /// </summary>
    public static PlayerIONetwork Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerIONetwork();
                _instance.Start();
            }

            return _instance;
        }
    }

    /// <summary>
    /// True only when both the service room and level room messengers exist and the service room
    /// link is down. Before any level room messenger exists, it is always false.
    /// </summary>
    public bool NeedReconnect
    {
        get
        {
            if (this.ServiceRoomMessenger == null || this.LevelRoomMessenger == null)
            {
                return false;
            }

            if (!this.ServiceRoomMessenger.IsConnected)
            {
                return true;
            }
            
            return false;
        }
    }

    /// <summary>
    /// Clearing _instance makes the next read of Instance build and start a fresh object.
    /// </summary>
    public void OnApplicationQuit()
    {
        this.OnDestroy();
        _instance = null;
    }

    private void Start()
    {
        this.UnityInit();
        this.NetworkObject = new GameObject("Network").AddComponent<PlayerIOObject>();
        this.BackOff = new ExponentialBackOff();
        this.BackOff.Reset();
    }

    /// <summary>
    /// A timeScale of 0 stops Unity's FixedUpdate calls, so message pumping and pinging pause while
    /// the game is hidden.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void OnDestroy()
    {
        if(this.LevelRoom != null)
        {
            this.LevelRoom.OnDestroy();
        }
        UnityEngine.Object.Destroy(this.NetworkObject);
        this.NetworkObject = null;
    }

    public void UnityInit()
    {
        PlayerIO.UnityInit(this.NetworkObject);
    }

    /// <summary>
    /// The nickname and password are stored because OnError reuses them to register an unknown
    /// user. The Flurry event records the nickname before the login request goes out.
    /// </summary>
    public void Connect(bool development, string nickname, string password, Callback<PlayerIOError> onError)
    {

        Debug.Log("SimpleConnect");
        this.Development = development;
        PlayerIO.UnityInit(this.NetworkObject);
        this._nickname = nickname;
        this._password = password;

        string eventName = "Nickname";
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "Nickname", this._nickname } };
        FlurryAndroid.logEvent(eventName, parameters);
        
        PlayerIO.QuickConnect.SimpleConnect(GameID, this._nickname, this._password, this.OnSuccessConnectionToServer, onError);
    }

    public void ConnectViaFacebook(bool development, string token, Callback<PlayerIOError> onError)
    {
        Debug.Log("ConnectViaFacebook");
        this.UnityInit();
        this.Development = development;
        // Only whether the token is empty is logged, never the token itself.
        Debug.Log("token: " + (string.IsNullOrEmpty(token) ? "<empty>" : "<hidden>"));
        PlayerIO.QuickConnect.FacebookOAuthConnect(GameID, token, string.Empty, this.OnSuccessConnectionToServer, onError);
    }

    /// <summary>
    /// Only ErrorCode.UnknownUser leads anywhere. In that case the stored nickname and password are
    /// registered as a new account, and success continues through OnSuccessConnectionToServer like
    /// a normal login. Any other error is only logged.
    /// </summary>
    public void OnError(PlayerIOError error)
    {
        Debug.Log("Error connecting to the Player.IO: " + error);
        if (error.ErrorCode == ErrorCode.UnknownUser)
        {
            PlayerIO.QuickConnect.SimpleRegister(GameID, this._nickname, this._password, null, null, null, null, null,
                OnSuccessConnectionToServer, OnRegisterError);
        }
    }

    private void OnRegisterError(PlayerIORegistrationError error)
    {
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));
        Debug.Log("Error registering user: " + error.Message);
    }

    void OnSuccessConnectionToServer(Client client)
    {
        Debug.Log("Successfully connected to the Player.IO");
        Debug.Log(client.ConnectUserId.ToString());
        // Listeners must take the client from the event args, because Client is assigned only
        // after this dispatch.
        EventDispatcher.Instance.Dispatch("connectedToPlayerIO", new ConnectedToPlayerIOEventArgs(client));
        this.Client = client;
        // The development server is set before the first room join, so the service room and every
        // later room are created on it.
        if (this.Development)
        {
            client.Multiplayer.DevelopmentServer = new ServerEndpoint(DevelopmentServerIP, 8184);
        }
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectingToServiceRoom));
        this.ConnectToServiceRoom();
    }

    void OnListRoomsError(PlayerIOError error)
    {
        Debug.Log("Error Listing Rooms: " + error);
    }


    public void FixedUpdate()
    {
        if (this.ServiceRoomMessenger != null)
        {
            this.ServiceRoomMessenger.FixedUpdate();

            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this counts seconds since
            // the last ping.
            this._sinseLastPing += Time.deltaTime;

            // The last ping was answered and _pingDelay has passed, so the next ping is sent and
            // the resend count is cleared.
            if (pong && this._sinseLastPing > _pingDelay)
            {
                Debug.Log("ping");
                _attempt = 0;
                this.Ping();
            }
            else if (this._lastPing > 0 && this._sinseLastPing > _pingDelay)
            {
                if (this._attempt > 3)
                {
                    this._attempt = 0; 
                    this._lastPing = 0;
                    this._sinseLastPing = 0;
                    this.Disconnect();
                    Application.LoadLevel("Disconnected");
                }
                else
                {
                    Debug.Log("ping next");
                    this._attempt++;
                    this.Ping();
                }
            }
            
        }
        
        if (this.LevelRoomMessenger != null)
        {
            this.LevelRoomMessenger.FixedUpdate();
        }

        if (this.MatchingRoomMessenger != null)
        {
            this.MatchingRoomMessenger.FixedUpdate();
        }

        if (this.FightRoomMessenger != null)
        {
            this.FightRoomMessenger.FixedUpdate();
        }

        // Runs after the messengers have delivered this step's messages.
        if (this.MatchingRoom != null)
        {
            this.MatchingRoom.Update();
        }
    }

    /// <summary>
    /// Marks the last ping as answered. The lag is pong time minus ping time: a ping at 10.0 s and
    /// a pong at 10.3 s give 0.3 s.
    /// </summary>
    public void Pong()
    {
        this.pong = true;
        this._lastPong = Time.time;
        this._lag = this._lastPong - this._lastPing;
    }

    /// <summary>
    /// Resets the elapsed counter and clears pong, so FixedUpdate waits a full _pingDelay before
    /// either the next ping or a resend. ServiceRoomMessenger must already be set.
    /// </summary>
    public void Ping()
    {
        this.ServiceRoomMessenger.SendRawMessage(Message.Create(MessagesID.Ping));
        this._lastPing = Time.time;
        this._sinseLastPing = 0;
        this.pong = false;
    }

    public void LoadPlayerIOObject()
    {
        this.Client.BigDB.LoadMyPlayerObject(OnPlayerObjectSuccessfullyLoaded, OnPlayerObjectLoadError);
    }

    /// <summary>
    /// Rejoins only when a service room messenger exists and is not connected. Before the first
    /// successful join there is nothing to reconnect.
    /// </summary>
    public void ReconnectToServiceRoom()
    {
        if (this.ServiceRoomMessenger == null)
        {
            return;
        }

        if (this.ServiceRoomMessenger.IsConnected)
        {
            return;
        }
        this.ConnectToServiceRoom();
    }

    /// <summary>
    /// Every client joins the same fixed room id as an unlisted LobbyRoom, which CreateJoinRoom
    /// creates on first use. The join data carries the stored authType, which is 0 if it was never
    /// saved, and the device id.
    /// </summary>
    private void ConnectToServiceRoom()
    {
        this.Client.Multiplayer.CreateJoinRoom("$service-room$", "LobbyRoom", false, null, new Dictionary<string, string>()
            {
                { "authType", PlayerPrefs.GetInt("authType").ToString() },
                { "deviceid", SystemInfo.deviceUniqueIdentifier }
            },
            OnSuccessServiceRoomConnection, OnErrorServiceRoomCallback);


    }

    private void OnSuccessServiceRoomConnection(Connection connection)
    {

        EventDispatcher.Instance.Dispatch("connectedToServiceRoom", new EventArgs());

        Debug.Log("Successfully connected to the service-room");
        this.BackOff.Reset();

        // The first join builds the messenger. Later joins keep it and only attach the new
        // connection, so holders of ServiceRoomMessenger keep a working reference.
        if (this.ServiceRoomMessenger == null)
        {
            this.ServiceRoomMessenger = new Messenger(connection, "ServiceRoom");
        }
        else
        {
            this.ServiceRoomMessenger.Reinitialize(connection);
        }

        // The player object is loaded and the version check started only while no ping resend is
        // pending.
        if (this._attempt == 0)
        {
            Debug.Log("Try to load player object...");
            EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.LoadingPlayerInfo));
            this.LoadPlayerIOObject();
        }

        this.ServiceRoomMessenger.Name = "Service room";
        this.ServiceRoomMessenger.AddMessageType(new VersionAction());
        this.ServiceRoomMessenger.AddMessageType(new RoomIDAskMessageAction());
        this.ServiceRoomMessenger.AddMessageType(new PongAction());

        Instance.pong = true;
        // Subscribed after Messenger's own disconnect handler, so on a drop Messenger detaches
        // first and the rejoin starts afterwards.
        this.ServiceRoomMessenger.Connection.OnDisconnect += OnServiceRoomDisconect;
    }

    /// <summary>
    /// Detaches from the dropped connection before rejoining, because each successful join
    /// subscribes again on its new connection.
    /// </summary>
    private void OnServiceRoomDisconect(object sender, string message)
    {
        if(this.ServiceRoomMessenger != null)
            this.ServiceRoomMessenger.Connection.OnDisconnect -= OnServiceRoomDisconect;
        this.ReconnectToServiceRoom();
    }

    private void OnPlayerObjectLoadError(PlayerIOError value)
    {
        Debug.Log("Player object load error" + value);
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));
    }

    /// <summary>
    /// Builds Player from the loaded object and keeps its RoomID, or an empty string if there is
    /// none. It then sends ProtocolVersion over the service room, which is always joined on this
    /// path.
    /// </summary>
    private void OnPlayerObjectSuccessfullyLoaded(DatabaseObject dbobject)
    {
        this.Player = new SyncPlayer(this.Client.ConnectUserId);
        this.Player.OnSuccess(dbobject);
		this.Serviceroomid = dbobject.GetString("RoomID", string.Empty);
        Debug.Log("SERVICEROOMID: " + this.Serviceroomid);
        Debug.Log("Player object loaded. Sync versions...");
        this.ServiceRoomMessenger.SendMessage(new AskVersionMessage() { Version = MessagesID.ProtocolVersion });
    }

    private void OnErrorServiceRoomCallback(PlayerIOError error)
    {
        Debug.Log("Error connecting to the service room: " + error);
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));

        // The next join waits the shared back-off, so an unreachable server is not asked again at
        // once.
        if (this.ServiceRoomMessenger != null)
        {
            // Retries only once a service room messenger exists, so a failure on the very first
            // join is reported but not retried. NextBackOffMillis is in milliseconds: a value of
            // 1500 gives a 1.5 s wait.
            this.NetworkObject.StartCoroutine(this.ReconnectToServiceRoomAfter(this.BackOff.NextBackOffMillis() / 1000f));
        }
    }

    private IEnumerator ReconnectToServiceRoomAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.ReconnectToServiceRoom();
    }

    /// <summary>
    /// With a null connection the messenger sends nothing until Reinitialize attaches a real one.
    /// </summary>
    private void InitializeLevelRoom(Connection connection)
    {
        this.LevelRoomMessenger = new Messenger(connection, "LevelRoom");
        this.LevelRoomMessenger.Name = "LevelRoom";
        this.LevelRoom = new LevelRoom(this.LevelRoomMessenger);
        this.LevelRoom.Start();
    }

    /// <summary>
    /// Each call replaces both MatchingRoomMessenger and MatchingRoom with new objects.
    /// </summary>
    public void InitializeMatchingRoom(Connection connection)
    {
        this.MatchingRoomMessenger = new Messenger(connection, "MatchingRoom");
        this.MatchingRoomMessenger.Name = "MatchingRoom";
        this.MatchingRoom = new MatchingRoom(this.MatchingRoomMessenger);
    }

    /// <summary>
    /// Creates connectionless LevelRoom and MatchingRoom first, so CreateAndJoinMatchingRoom and
    /// later level room joins find them. It then opens the Hangar scene and asks the service room
    /// for pending friend requests.
    /// </summary>
    public void OnVersionIsCorrect()
    {
        this.InitializeRoomsWithNull();
        AssetBundleManager.LoadScenes("Hangar");
        this.ServiceRoomMessenger.SendMessage(CheckFriendRequestsMessage.Empty);
    }

    private void InitializeRoomsWithNull()
    {
        this.InitializeLevelRoom(null);
        this.InitializeMatchingRoom(null);
    }

    public void ConnectToLevelRoom()
    {
        this.AskRoomID();
    }

    public void AskRoomID()
    {
        // Needs Player, so this works only after the player object has loaded. The fire power is
        // sent as a uint.
        this.ServiceRoomMessenger.SendMessage(new RoomIDAskMessage() { FirePower = (uint)Instance.Player.FirePower() });
    }

    /// <summary>
    /// Carries the requested state into the success callback, which CreateJoinRoom calls with only
    /// the connection.
    /// </summary>
    private class ConnectionToLevelRoomCallback
    {
        private string _state;
        private PlayerIONetwork _network;

        public ConnectionToLevelRoomCallback(string state, PlayerIONetwork network)
        {
            this._state = state;
            this._network = network;
        }

        public void OnConnection(Connection connection)
        {
            Debug.Log("Successfully connected to level room");

            // After OnVersionIsCorrect the messenger already exists, so the usual path keeps
            // LevelRoom and only swaps in the new connection.
            if (this._network.LevelRoomMessenger == null)
            {
                this._network.InitializeLevelRoom(connection);
            }
            else
            {
                this._network.LevelRoom.Messenger.Reinitialize(connection);
            }

            this._network.LevelRoom.SetState(this._state);
            this._network.LevelRoomConnected();
        }
    }

    public void CreateAndJoinLevelRoom(string roomId)
    {
        var visible = true;

        // The short overload joins a listed room in the "list" state.
        this.CreateAndJoinLevelRoom(roomId, "list", visible);
    }

    public void CreateAndJoinLevelRoom(string roomId, string state, bool visible)
    {
        Debug.Log("CreateAndJoinLevelRoom: " + roomId);

        var onSuccess = new ConnectionToLevelRoomCallback(state, this);
        // Replaces any handler that was set on LevelRoomConnected before this call.
        this.LevelRoomConnected = () => Debug.Log("Level room " + roomId + " joined in state " + state);

        // Fire power goes in the room data, and level and status in the join data.
        // InvariantCulture keeps the number text the same on every device locale, and the uint
        // cast sends Status as its number.
        this.Client.Multiplayer.CreateJoinRoom(roomId, "LevelRoom", visible,
            new Dictionary<string, string>() { { "FirePower", this.Player.FirePower().ToString(CultureInfo.InvariantCulture) } },
            new Dictionary<string, string>() { 
                { "Level", this.Player.Level.ToString(CultureInfo.InvariantCulture) },
                { "Status", ((uint)this.Player.Status).ToString(CultureInfo.InvariantCulture) } },
            onSuccess.OnConnection, OnErrorLevelRoomCallback);
    }

    private void OnErrorLevelRoomCallback(PlayerIOError error)
    {
        Debug.Log("Error connecting to the Level room: " + error);
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));
    }

    public void CreateAndJoinMatchingRoom()
    {
        Debug.Log("CreateAndJoinMatchingRoom");

        // MatchingRoom must exist, which OnVersionIsCorrect ensures. This state is set on the
        // current object, but on success InitializeMatchingRoom replaces it with a new one that
        // goes straight to SearchingForOpponent.
        this.MatchingRoom.SetState(State.ConnectingToMatchingRoom);

        // One fixed matching room id, as for the service room; the join data gives the server the
        // player's level and fire power.
        this.Client.Multiplayer.CreateJoinRoom("$matching-room$", RoomsID.MatchingRoom, false, null,
            new Dictionary<string, string>() {
                { "Level", this.Player.Level.ToString(CultureInfo.InvariantCulture) },
                { "FirePower", this.Player.FirePower().ToString(CultureInfo.InvariantCulture) } },
            OnSuccessMatchingRoomConnection, OnErrorMatchingRoomCallback);
    }

    private void OnSuccessMatchingRoomConnection(Connection connection)
    {
        Debug.Log("Successfully connected to matching room");
        this.InitializeMatchingRoom(connection);
        this.MatchingRoom.SetState(State.SearchingForOpponent);
    }

    private void OnErrorMatchingRoomCallback(PlayerIOError error)
    {
        Debug.Log("Error connecting to the Matching room: " + error);
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));
    }

    public void GoToBattle()
    {
        AssetBundleManager.LoadScenes("BattleField");
        Instance.LevelRoom.UseEnergy();
        // Marks the level room busy while the battle scene loads. The unload call then frees
        // assets that no loaded scene references.
        this.LevelRoom.SetState("busy");
		Resources.UnloadUnusedAssets();
    }

    public void EndFlurryAnalytics()
    {
        FlurryAndroid.onEndSession();
        Debug.Log("FLURRY ANALYTICS ENDED");
    }

    public void Disconnect()
    {
        if (this.LevelRoom != null)
        {
            this.LevelRoom.Messenger.Disconnect();
        }

        if (this.ServiceRoomMessenger != null)
        {
            // OnServiceRoomDisconect is removed first, so this deliberate disconnect does not
            // start an automatic rejoin.
            if (this.ServiceRoomMessenger.Connection != null)
                this.ServiceRoomMessenger.Connection.OnDisconnect -= OnServiceRoomDisconect;
            this.ServiceRoomMessenger.Disconnect();
        }

        if (this.FightRoomConnection != null && this.FightRoomConnection.Connected)
        {
            this.FightRoomConnection.Disconnect();
        }
    }

}
