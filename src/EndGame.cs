/*
 * Deactivates its own game object when an "endGame" event is dispatched, and unregisters when it
 * is destroyed.
 */
using System;
using UnityEngine;

public class EndGame : MonoBehaviour {
	void Start () {
	    EventDispatcher.Instance.AddEventHandler("endGame", OnGameEnded);
	}

	void OnDestroy () {
	    EventDispatcher.Instance.RemoveEventHandler("endGame", OnGameEnded);
	}

    private void OnGameEnded (EventArgs args) {
        gameObject.SetActive(false);
    }
}
