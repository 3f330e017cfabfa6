/*
 * Boots the game: registers item constructors, fades in the logo, records build and session
 * counts, then authenticates with the stored method while showing random localized loading lines.
 * The method comes from the "authType" preference and defaults to device id; a saved Facebook
 * token adds a Facebook login after the device-id connect. Progress arrives through
 * "connectingEvent", and "connectedToServiceRoom" runs the actions queued in
 * _actionsAfterConnected. Errors go through OnError, which loads the Disconnected or Welcome scene
 * for some codes and broadcasts a failure for others.
 */
using UnityEngine;
using PlayerIOClient;
using System;

public class SplashScreen : MonoBehaviour,IEventListener
{
	// - static data - //
	
	private static string[] _loadingString;

	// - utility - //
	private bool _development;
	/// <summary>
	/// Created in Init; OnDestroy dereferences it, so Init must have run first.
	/// </summary>
	private FacebookAuthenticator _facebookAuthenticator;
	/// <summary>
	/// Callbacks to run once the service room connects; each link method removes itself, so it
	/// fires at most once per subscription.
	/// </summary>
	private Action _actionsAfterConnected;
	
	// - ui - //
	public UILabel StatusText;
	public GameObject ClearMemoryButton;
	public UISprite Logo;

	/// <summary>
	/// Text keys for the loading line; GenerateLoadingString prefixes them with "FS-" for lookup.
	/// </summary>
	static SplashScreen()
	{
		_loadingString = new string[]
		{
			"Measuring environment acidity",
			"Installing Reactor-X",											
			"Analyzing weapon drivers",			
			"Fetching incoming kill-orders",										
			"Launching Mercenary Network",
			"Adjusting gravity",												
			"Oiling mechs",												
			"Polishing rockets",
			"Wiping gunpowder",												
			"Splitting the atom",												
			"Destroying cities",
			"Starting chaos",												
			"Firing scientists",												
			"Calculating economy",
			"Sabotaging corporations",
			"Fetching incoming kill-orders",
			"Updating assassination contracts"
		};
	}

	/// <summary>
	/// Regaining focus triggers a reconnect to the service room.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus == true)
		{
			PlayerIONetwork.Instance.ReconnectToServiceRoom();
		}
	}		
	
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AddEventHandlers();
		GameDataInit();

		GoogleAnalytics.SendView("Splash Screen");		
		
		// logo animation
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0.0f,
			"to", 1.0f,
			"delay", 1.0f,
			"time", 1.0f,
			"onupdate", "OnAnimationUpdate"
		));
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Only the last dot-separated part counts: "1.2.17" gives 17. int.Parse throws if that
		// part is not numeric, and Split always returns at least one element.
		string[] version = ContentInfo.Version.Split('.');
		int verNumber = 0;
		if(version.Length > 0)
		{
			verNumber = int.Parse(version[version.Length - 1]);
		}

		int currentVersion = PlayerPrefs.GetInt("currentVersion", 0);
		Debug.Log("version :" + currentVersion.ToString() + " " + verNumber.ToString());
		// The stored build number is overwritten only when it differs.
		if (verNumber != currentVersion)
		{
			PlayerPrefs.SetInt("currentVersion", verNumber);
			PlayerPrefs.Save();
		}

		ClearMemoryButton.SetActive(false);
		Init();		
	}

	void OnAnimationUpdate(float value)
	{
		Logo.alpha = value;
	}

	void Update()
	{
	}

	void Init()
	{
		// The session counter starts at 1, is sent as analytics dimension 3, and is then
		// incremented, so the first launch reports 1.
		int session = PlayerPrefs.GetInt("Session", 1);
		GoogleAnalytics.SendDimension(3, session.ToString());
		PlayerPrefs.SetInt("Session", session + 1);
		PlayerPrefs.Save();

        _facebookAuthenticator = new FacebookAuthenticator();

        // Removing before adding keeps the handler from being attached twice.
        _facebookAuthenticator.ErrorOccured -= OnError;
        _facebookAuthenticator.ErrorOccured += OnError;

        StatusText.text = GenerateLoadingString();				
		
		SetServerTypeLabel(_development);
		Debug.Log("CONNECT");
		Connect();

        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);		
		
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        GoogleIAB.init(key);
	}

	void OnDestroy()
	{
		RemoveEventHandlers();
		_facebookAuthenticator.ErrorOccured -= OnError;
		_facebookAuthenticator.Deinitialize();
        _actionsAfterConnected -= LinkEmail;
        _actionsAfterConnected -= LinkFacebook;
    }
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("connectingEvent",OnConnectingEvent);
		EventDispatcher.Instance.AddEventHandler("connectedToServiceRoom",OnConnectedToServiceRoom);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("connectingEvent",OnConnectingEvent);
		EventDispatcher.Instance.RemoveEventHandler("connectedToServiceRoom",OnConnectedToServiceRoom);
	}

	public void OnConnectedToServiceRoom(EventArgs args)
	{
		InvokeActionsAfterConnected();
	}

	void InvokeActionsAfterConnected()
	{
		if(_actionsAfterConnected != null)
		{
			_actionsAfterConnected();
		}
	}
	
	public void OnConnectingEvent(EventArgs args)
	{
		// The cast gives null for other argument types, and reading EventType would then throw.
		var connectionArguments = args as ConnectingEventArgs;
		
		var message = string.Empty;
		
		// A failed connection loads the Disconnected scene, but the status text is still replaced
		// below.
		if (connectionArguments.EventType == ConnectingEventType.ConnectionFailed)
		{
            Application.LoadLevel("Disconnected");
        }		
		
		message = GenerateLoadingString();
		
		ChangeStatus(message);
	}

	void ChangeStatus(string newStatus)
	{
		StatusText.text = newStatus;		
	}

    private TypeOfAuthentication DeterminingWayOfAuthenticating()
    {
        // With no stored preference, device-id login is used.
        int authType = PlayerPrefs.GetInt("authType", (int)TypeOfAuthentication.DeviceId);
        TypeOfAuthentication typeOfAuth = (TypeOfAuthentication)authType;
        return typeOfAuth;
    }
	
	void Connect()
	{			
		var typeOfAuthenticate = DeterminingWayOfAuthenticating();

		EventDispatcher.Instance.Dispatch("connectingEvent",new ConnectingEventArgs(ConnectingEventType.ConnectingToPlayerIO));
		Debug.Log("Authenticate; type: "+ typeOfAuthenticate);
		Authenticate(typeOfAuthenticate);		
	}
	
	void Authenticate(TypeOfAuthentication authType)
	{		
		// Any other stored type falls through without starting authentication.
		switch (authType) 
		{
			case TypeOfAuthentication.DeviceId:
				AuthenticateWithDeviceId();
				break;		
			case TypeOfAuthentication.Facebook:
				AuthenticateWithFacebook();
				break;
			case TypeOfAuthentication.FacebookLink:
                AuthenticateAndLinkFacebook();
                break;
			case TypeOfAuthentication.Email:
				// Email login passes the stored address and password to the network connect, with
				// OnError as the failure callback.
				PlayerIONetwork.Instance.Connect(_development, PlayerPrefs.GetString("email"), PlayerPrefs.GetString("email-password"), OnError);
				break;
        }			
	}
	
	void AuthenticateWithDeviceId()
	{
        var deviceId = SystemInfo.deviceUniqueIdentifier;

        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.AuthenticatingViaDeviceId));

        PlayerIONetwork.Instance.Connect(_development, deviceId, "password", OnError);

        // A saved Facebook access token starts a Facebook login as well, right after the device-id
        // connect.
        string fbToken = PlayerPrefs.GetString("fb-accesstoken", string.Empty);
        if (!fbToken.Equals(string.Empty))
        {
            AuthenticateWithFacebook();
        }
    }
	
	void AuthenticateWithFacebook()
	{
		Debug.Log("AuthenticateWithFacebook");
		EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.AuthenticatingViaFacebook));
		_facebookAuthenticator.FacebookLogin(_development);
	}

    void AuthenticateAndLinkFacebook()
    {
        Debug.Log("AuthenticateAndLinkFacebook");
        EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.AuthenticatingViaFacebook));
        // LinkFacebook is queued to run when the service room reports connected after this login.
        _actionsAfterConnected += LinkFacebook;
        _facebookAuthenticator.FacebookLogin(_development);
    }

    void LinkEmail()
    {
        // Removes itself before acting. It then stores Email as the auth method, disconnects, and
        // loads the first scene, so the next Authenticate takes the email branch.
        _actionsAfterConnected -= LinkEmail;
        Debug.Log("LinkEmail");
        PlayerPrefs.SetInt("authType", (int)TypeOfAuthentication.Email);

        PlayerIONetwork.Instance.Disconnect();
        AssetBundleManager.LoadScenes("FirstScene");
    }
        
	void LinkFacebook()
	{
        _actionsAfterConnected -= LinkFacebook;
    }
	
	/// <summary>
	/// Flips the development flag that later Connect and Facebook login calls pass on; connects
	/// already started keep the old value.
	/// </summary>
	public void ToggleServer()
	{
		_development = !_development;				
		SetServerTypeLabel(_development);
	}

	void SetServerTypeLabel(bool dev)
	{
	}

	public void GoToLogin() {
		AssetBundleManager.LoadScenes("Welcome");
	}

	public void OnError(PlayerIOError error)
	{
        // Detaches from the authenticator first, so later authenticator errors no longer reach
        // this screen; errors passed directly by network connect calls still arrive.
        _facebookAuthenticator.ErrorOccured -= OnError;

        Debug.Log("Error connecting Player.IO(SplashScreen): " + error);
        
        // GeneralError goes straight to the Disconnected scene. UnknownUser is handed to the
        // network layer, InvalidPassword resets auth to device id and returns to Welcome, and
        // other codes broadcast ConnectionFailed.
        if (error.ErrorCode == ErrorCode.GeneralError)
        {
            Application.LoadLevel("Disconnected");
            return;
        }

        if (error.ErrorCode == ErrorCode.UnknownUser)
        {
            PlayerIONetwork.Instance.OnError(error);
        }
        else if (error.ErrorCode == ErrorCode.InvalidPassword)
        {
            Debug.Log("Password is incorrect");
            EventDispatcher.Instance.Dispatch("connectingEvent",new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));           
            PlayerPrefs.SetInt("authType", (int)TypeOfAuthentication.DeviceId);
            AssetBundleManager.LoadScenes("Welcome");
        }
        else if (error.ErrorCode == ErrorCode.InvalidAuth)
        {
            Debug.Log("failed to login to facebook");
            EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));            
            Debug.LogError("Error message: " + error.Message);            
        }
        else
        {
            EventDispatcher.Instance.Dispatch("connectingEvent", new ConnectingEventArgs(ConnectingEventType.ConnectionFailed));
        }
    }

	/// <summary>
	/// Deletes every saved preference, including the auth type, the session count and the token,
	/// and clears the asset cache.
	/// </summary>
	public void OnClearMemoryClicked()
	{
		Debug.Log ("cleared memory");
		PlayerPrefs.DeleteAll ();
		Caching.CleanCache ();
	}

	string GenerateLoadingString()
	{
		new WaitForEndOfFrame();

		// With the int overload of Random.Range the upper bound is excluded, so the count lets
		// every message be picked.
		int index = UnityEngine.Random.Range(0, _loadingString.Length);
		
		// The key is looked up with the "FS-" prefix; one text appears twice in the list, so that
		// line is twice as likely to be shown.
		var result = StringLocalization.Instance.Get("FS-" + _loadingString[index]);

		return result;
	}
	
	/// <summary>
	/// Called from Start before Init, so item data is registered before connecting.
	/// </summary>
	void GameDataInit()
	{
		ItemsConstructor<BonusConstructor, BonusContext>.Init();
		ItemsConstructor<BoostConstructor, BoostContext>.Init();
		ItemsConstructor<MechConstructor, MechContext>.Init();
		ItemsConstructor<CurrencyConstructor, CurrencyContext>.Init();
		ItemsConstructor<PowerUpConstructor, PowerUpContext>.Init();
		ItemsConstructor<PackConstructor, PackContext>.Init();
	}
}
