/*
 * Opens a profile on click. It opens the local player's own profile when Player is set or the
 * stored id equals the local player's id, and otherwise opens PlayerUserId's profile through an
 * EnemyEventArgs.
 */
using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 11:19:33
/// Description:     Aviso para visualizar el perfil del usuario seleccionado
/// </summary>
public class ProfileButton : MonoBehaviour
{
    public string PlayerUserId;
    public bool Player = true;
	
	private void Start ()
	{
        // With Player set, any id assigned in the inspector is replaced in Start by the local
        // player's id.
        if (Player)
        {
		    PlayerUserId = PlayerIONetwork.Instance.Player.ConnectUserId;
        }
	}

    private void OnClick()
    {
        if (Player || PlayerUserId.Equals(PlayerIONetwork.Instance.Player.ConnectUserId))
        {
            EventDispatcher.Instance.Dispatch("showPlayerProfile", null);
        }
        else
        {
            EventDispatcher.Instance.Dispatch("showEnemyProfile", new EnemyEventArgs(PlayerUserId));
        }
    }
}
