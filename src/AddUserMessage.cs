/*
 * Appends a win or lose message to the player's entry in "UserMessages" when a game ends.
 * OnEndGame stores the outcome in _isWin and queries the entry by UserId. OnSucces then builds the
 * message and either creates a new entry holding a one-element Messages array, or appends to the
 * existing array and saves it. _isWin is shared between the two calls, so the query result is
 * paired with the most recent endGame outcome.
 */
using System;
using PlayerIOClient;
using UnityEngine;

public class AddUserMessage : MonoBehaviour {
    private bool _isWin;
    public AddUserMessage() {

    }

    public void Start() {
        EventDispatcher.Instance.AddEventHandler("endGame", OnEndGame);
    }

    void OnDestroy() {
        EventDispatcher.Instance.RemoveEventHandler("endGame", OnEndGame);
    }


    private void OnEndGame(EventArgs args) {
        var battleArgs = args as EndGameEventArgs;

        var player = PlayerIONetwork.Instance.Player;

        _isWin = battleArgs.IsWin;
        PlayerIONetwork.Instance.Client.BigDB.LoadSingle("UserMessages", "UserId",
            new object[] {
                player.ConnectUserId
            },
        OnSucces);
    }

    /// <summary>
    /// Type is 3 for a win and 0 for a loss, and Opened starts false.
    /// </summary>
    void OnSucces(DatabaseObject result) {
        var messageObj = new DatabaseObject();
        if (_isWin) {
			messageObj.Set("Type", 3);
            messageObj.Set("Name", "You win");
            messageObj.Set("Text", "You win!");
        } else {
			messageObj.Set("Type", 0);
			messageObj.Set("Name", "You lose");
			messageObj.Set("Text", "You lose!");
        }
        messageObj.Set("Date", System.DateTime.Now);
        messageObj.Set("Opened", false);
        // A null result means the user has no entry yet, so a new object is created with a null
        // key and the message as its only array element.
        if (result == null) {
            var messagesDbNotExist = new DatabaseObject();
            messagesDbNotExist.Set("UserId", PlayerIONetwork.Instance.Player.ConnectUserId);

            var messagesArr = new DatabaseArray();

            messagesArr.Add(messageObj);
            messagesDbNotExist.Set("Messages", messagesArr);

            PlayerIONetwork.Instance.Client.BigDB.CreateObject(
                "UserMessages",
                null,
                messagesDbNotExist,
                OnSuccesCreate
                );
        } else {
            result.GetArray("Messages").Add(messageObj);
            result.Save();
        }
    }

    void OnSuccesCreate(DatabaseObject result) {
    }
}
