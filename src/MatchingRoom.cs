/*
 * Owns the matching-room connection: it registers three message actions on its messenger, holds
 * three named states and forwards incoming messages and back-button clicks to the current one. A
 * countdown driven by Update, once enabled, sends a single MatchAskOpponentMessage when it reaches
 * zero and then switches itself off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchingRoom
{
    public Messenger Messenger;
    public RoomState<MatchingRoom> CurrentState;

    /// <summary>
    /// Keys are State constants, so SetState with any other string throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, RoomState<MatchingRoom>> _registeredStates = new Dictionary<string, RoomState<MatchingRoom>>();

    private bool _timerEnabled = false;
    /// <summary>
    /// Seconds left, counted down only while _timerEnabled is set.
    /// </summary>
    private float _time = 1000f;

    public MatchingRoom(Messenger messenger)
    {
        Messenger = messenger;
        Messenger.AddMessageType(new MatchAskOpponentAction());
        Messenger.AddMessageType(new MatchTimeAction(this));
        Messenger.AddMessageType(new PlayerNotFoundAction(this));

        _registeredStates[State.ConnectingToMatchingRoom] = new ConnectingToMatchingRoomState(this, Messenger);
        _registeredStates[State.SearchingForOpponent] = new SearchingOpponentState(this, Messenger);
        _registeredStates[State.NotInMatchingRoom] = new NotInMatchingRoomState(this, Messenger);
        // Assigned directly, so no OnEnter runs for the initial state.
        CurrentState = _registeredStates[State.NotInMatchingRoom];
    }

    public void ReceiveMessage(BaseMessage message)
    {
        CurrentState.ReceiveMessage(message);
    }

    public void SetState(string state)
    {
        Debug.Log("Matching ROOM STATE: " + state);
        // The old state exits before the lookup, so an unknown key throws after OnExit and leaves
        // CurrentState exited but unchanged.
        CurrentState.OnExit();
        CurrentState = _registeredStates[state];
        CurrentState.OnEnter();
    }

    public void OnBackButtonClicked()
    {
        CurrentState.ClickOnBackButton();
    }

    public void Disconnect()
    {
        Messenger.Disconnect();
        PlayerIONetwork.Instance.MatchingRoomMessenger = null;
        _timerEnabled = false;
    }

    public void Update()
    {
        if (_timerEnabled)
        {
            _time -= Time.deltaTime;

            if (_time <= 0)
            {
                _timerEnabled = false;
                OnTimer();
            }
        }
    }

    public void EnableTimer(int time)
    {
        _time = time;
        _timerEnabled = true;
    }

    public void DisableTimer()
    {
        _timerEnabled = false;
    }

    private void OnTimer()
    {
        Messenger.SendMessage(new MatchAskOpponentMessage());
    }
}
