/*
 * Drives a battle scene through a state object. Start enters ConnectingBattleState, ChangeState
 * exits the old state before entering the new one, and Update forwards each frame to the current
 * state. It also keeps the list of battle players. On "endGame" it switches to EndBattleState and
 * plays either a win explosion or a loss sequence. When the fight room disconnects, it returns to
 * the hangar scene. The loss sequence chains two iTween value tweens through callback names given
 * as strings, so renaming those methods breaks it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using UnityEngine;

public class BattleField : MonoBehaviour {
    private IEventListener _eventListener;
    private IBattleFieldState _state;

    public Camera Camera;
    public BattlePlayer Player;
	public BattlePlayer Enemy;
	public Transform PlayerPosition;
	public GameObject PlayerPrefab;
	public Transform RobotPosition;
	public UIMultiSprite LeftCockpitSprite;
	public UIMultiSprite RightCockpitSprite;
	public GameObject Detonator;
	public UIPanelNG Darkness;
	public GameObject Compass;

    private readonly List<BattlePlayer> _players = new List<BattlePlayer>();

    public SyncPlayer EnemyPlayer { get; set; }

    /// <summary>
    /// Training mode is detected only from the enemy's behavior type.
    /// </summary>
    public bool IsTrain {
        get {
			if (Enemy.Behavior is LocalControlBehavior) {
                return true;
            }
            return false;
        }
    }

    #region MonoBehaviours

    public void Start() {
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on during battle.
        Screen.sleepTimeout = -1;

        // _state must be set here before the first Update or ChangeState, because both use it
        // without a null check.
        _state = new ConnectingBattleState(this);
        _state.OnEnter();
        _eventListener = new RemoteServerListener();
        _eventListener.AddEventHandlers();
        EventDispatcher.Instance.AddEventHandler("endGame", OnEndGame);
    }

    private void OnDestroy() {
        EventDispatcher.Instance.RemoveEventHandler("endGame", OnEndGame);
        // Removes the event handlers of every player's behavior, as well as those of the remote
        // listener.
        foreach (BattlePlayer battlePlayer in _players) {
            battlePlayer.Behavior.RemoveEventHandlers();
        }
        if (_eventListener != null) {
            _eventListener.RemoveEventHandlers();
        }
    }

    private void OnEndGame(EventArgs obj) {
        // The state switches before the result is shown, so EndBattleState is active during the
        // explosion or the loss sequence.
        ChangeState(new EndBattleState(this));
        var endGameObj = obj as EndGameEventArgs;
        // Battle time is sent in whole milliseconds, and the cast drops any fraction.
        GoogleAnalytics.SendTiming("Battle", (long)endGameObj.BattleTime.TotalMilliseconds,
            "Duration", string.Empty);
        if (endGameObj.IsWin) {
            var detonatorPosition = Enemy.Robot.transform.position;
            // The explosion spawns at the enemy's position with its height fixed at 2.
            detonatorPosition.y = 2;
            Instantiate(Detonator, detonatorPosition,
            Enemy.Robot.transform.rotation);
            Enemy.Robot.GetComponentInChildren<HangarRobot>().SetDestroyed();
            Enemy.SetDestroyed();
            audio.Play();
        } else if (!endGameObj.IsWin) {
            Player.SetDestroyed();
            // Disables tilt input and the compass, then tweens NotSliderValue from 1 to 0 over 1.5
            // s. On completion, OnHeadDownComplete fades Darkness from 0 to 1 over another 1.5 s.
            InputFilter.ActiveAccelerometer = false;
            this.Compass.SetActive(false);
            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1.5f, "onupdate", "OnHeadDownUpdate",
                "oncomplete", "OnHeadDownComplete"));
        }
    }

    private void OnHeadDownUpdate(float value) {
       InputFilter.NotSliderValue = value;
    }

    private void OnHeadDownComplete() {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1.5f, "onupdate", "OnDarkUpdate",
                "oncomplete", "OnDarkComplete"));
    }

    private void OnDarkUpdate(float value) {
        Darkness.alpha = value;
    }

    private void OnDarkComplete() {

    }

    /// <summary>
    /// Calls OnExit on the old state before assigning and entering the new one.
    /// </summary>
    public void ChangeState(IBattleFieldState state) {
        Debug.Log("State changed: " + state);
        _state.OnExit();
        _state = state;
        _state.OnEnter();
    }

    #endregion

    public BattlePlayer FindPlayerByID(string id) {
        // Returns null when no player has that ID.
        return _players.Find(x => x.PlayerID == id);
    }

    public void AddPlayer(BattlePlayer player) {
        // The player is added before "playerAdded" is dispatched, so handlers can already find it
        // through FindPlayerByID.
        _players.Add(player);

        EventDispatcher.Instance.Dispatch("playerAdded", new PlayerAddedEventArgs() {
            Player = player
        });
    }

    /// <summary>
    /// Returns when there is no fight room connection. Otherwise it unsubscribes first so this
    /// handler does not run again for the same connection. It then closes both the connection and
    /// the messenger, flags the failure and loads the hangar scene.
    /// </summary>
    public void OnFightRoomDisconect(object sender, string message) {
        if (PlayerIONetwork.Instance.FightRoomConnection == null) {
            return;
        }
        PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= OnFightRoomDisconect;
        PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
        PlayerIONetwork.Instance.FightRoomMessenger.Disconnect();

        PlayerIONetwork.Instance.IsConnectionFailed = true;
        AssetBundleManager.LoadScenes("Hangar");
    }


    public void ChangeCockpitSprite(string corporation) {
        // Any other corporation name leaves both cockpit sprites unchanged, and a null name
        // throws.
        if (corporation.Equals("old-rusty")) {
            LeftCockpitSprite.spriteName = "cockpit-oldrusty";
            RightCockpitSprite.spriteName = "cockpit-oldrusty";
        } else if (corporation.Equals("legion")) {
            LeftCockpitSprite.spriteName = "cockpit-legion";
            RightCockpitSprite.spriteName = "cockpit-legion";
        } else if (corporation.Equals("techno")) {
            LeftCockpitSprite.spriteName = "cockpit-tech";
            RightCockpitSprite.spriteName = "cockpit-tech";
        } else if (corporation.Equals("cult")) {
            LeftCockpitSprite.spriteName = "cockpit-cult";
            RightCockpitSprite.spriteName = "cockpit-cult";
        }
    }

    private void Update() {
        _state.Update();
    }
}
