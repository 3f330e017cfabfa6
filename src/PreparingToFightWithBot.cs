using Assets.Scripts.Environment.Description;
using System;
using UnityEngine;

/// <summary>
/// In this state, system initiated automatic "battle with bot" and is introducing both fighters
/// </summary>
public class PreparingToFightWithBot : RoomState<LevelRoom>, IEventListener
{
    private bool _enemyReady;
    private bool _playerReady;

    // Set variables
    public PreparingToFightWithBot(LevelRoom levelRoom, Messenger messenger)
        : base(levelRoom, messenger)
    {
    }

    /// <summary>
    /// Handle received messages
    /// </summary>
    public override void ReceiveMessage(BaseMessage message)
    {
    }

    /*=======================================================================================================*/

    public override void OnEnter()
    {
        // Handlers are attached before the events below are dispatched, so a ready event raised at
        // once is not missed.
        AddEventHandlers();

        // Both flags are reset on every entry, so readiness left from an earlier pass cannot start
        // a fight immediately.
        _playerReady = _enemyReady = false;

        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("PreMatchingPanel"));
        EventDispatcher.Instance.Dispatch("prematchingTimerStart", null);

        // Let the bot report that it is ready to fight
        EventDispatcher.Instance.Dispatch("botDelayedReady", null);
    }


    public override void OnExit()
    {
        RemoveEventHandlers();
    }


    public override void ClickOnBackButton()
    {

    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("prematchingPlayerReady", OnPlayerReady);
        EventDispatcher.Instance.AddEventHandler("prematchingEnemyReady", OnEnemyReady);
        EventDispatcher.Instance.AddEventHandler("prematchingScreenTimerEnd", OnTimerEnd);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("prematchingPlayerReady", OnPlayerReady);
        EventDispatcher.Instance.RemoveEventHandler("prematchingEnemyReady", OnEnemyReady);
        EventDispatcher.Instance.RemoveEventHandler("prematchingScreenTimerEnd", OnTimerEnd);
    }

    /// <summary>
    /// Timer ended, during the bot fight tutorial step both fighters are set as ready
    /// </summary>
    private void OnTimerEnd(EventArgs args)
    {
        // When no step is stored, the step read is 1. Timer expiry forces both fighters ready only
        // during the FightingWithBot step. Otherwise it does nothing here.
        var tutorialStep = (TutorialSteps)PlayerPrefs.GetInt("TutorialStep", 1);
        if (tutorialStep == TutorialSteps.FightingWithBot)
        {
            _playerReady = _enemyReady = true;
            checkIfBothAreReady();
        }
    }

    private void OnPlayerReady(EventArgs args)
    {
        _playerReady = true;
        checkIfBothAreReady();
    }

    private void OnEnemyReady(EventArgs args)
    {
        _enemyReady = true;
        checkIfBothAreReady();
    }

    private void checkIfBothAreReady()
    {
        // The fight starts only once both flags are set, whichever event sets them and in whatever
        // order.
        if (_playerReady && _enemyReady)
        {
            // The pre-match timer is stopped before connecting, so its end event no longer drives
            // this screen.
            EventDispatcher.Instance.Dispatch("prematchingTimerStop", null);
            ConnectToFightWithBot();
        }
    }

    /// <summary>
    /// Start fight: State is set as waiting other player to confirm battle 
    /// </summary>
    private void ConnectToFightWithBot()
    {
        Debug.Log("Creating fight room for bot fight");

        Room.SetState("agreeandwaiting");

        Room.CreateFightRoom(null, true, SuccessCreatingFightRoom, ErrorCreatingFightRoom);
    }

    /// <summary>
    /// Fight room has been created, we received a response
    /// </summary>
    private void SuccessCreatingFightRoom(PlayerIOClient.Connection connection)
    {
        Debug.Log("Fight room has been successfully created!");
        PlayerIONetwork.Instance.FightRoomConnection = connection;
        PlayerIONetwork.Instance.FightRoomConnected = true;

        // An already assigned bot is kept. Otherwise the room player whose ID matches the opponent
        // becomes the bot.
        PlayerIONetwork.Instance.Player.Bot = PlayerIONetwork.Instance.Player.Bot ?? Room.Players.Find(x => x.ConnectUserId == Room.Opponent.ConnectUserId);

        // Go to battle state
        PlayerIONetwork.Instance.GoToBattle();
    }

    /// <summary>
    /// There was an error creating a room, reset variables
    /// </summary>
    private void ErrorCreatingFightRoom(PlayerIOClient.PlayerIOError error)
    {
        // A failed create clears the fight room ID and connection, so neither is reused
        // afterwards.
        PlayerIONetwork.Instance.FightRoomId = null;
        PlayerIONetwork.Instance.FightRoomConnection = null;

        Debug.Log("Error creating fighting room!");
    }
}
