/*
 * Loads a user's Facebook profile picture into an avatar texture. Init picks the user id, loads
 * that user's "PlayerObjects" record from BigDB, reads its FacebookId and starts a coroutine that
 * downloads the Graph picture at width by height. An empty id, a missing record or FacebookId, a
 * lookup error or a null texture hides the avatar instead. This reruns on every OnEnable, and
 * OnDisable clears the stored id.
 */
using System;
using System.Collections;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:56:10
/// Description:     Mostrar lòs datos del perfil del usuario
/// </summary>
public class ProfileImage : MonoBehaviour
{
	public UITexture Avatar;
    public string ConnectUserId;
    public bool Player = true;
    public int width = 50;
    public int height = 50;

    public void OnEnable()
    {
        Init(ConnectUserId);
    }

    public void Init(string userId)
    {
        ConnectUserId = userId;
        // With Player set, the local player's id is always used and userId is only stored.
        string searchUser = Player ? PlayerIONetwork.Instance.Player.ConnectUserId : ConnectUserId;
	
        if (string.IsNullOrEmpty(searchUser))
        {
			if (Avatar)
	        {
				Avatar.gameObject.SetActive(false);
			}

            return;
        }

        PlayerIONetwork.Instance.Client.BigDB.Load("PlayerObjects", searchUser, OnSuccesCallback, OnErrorCallback);
    }

    private void OnSuccesCallback(DatabaseObject dbObject)
    {
        if (dbObject == null)
        {
            ActiveDefaultAvatar();
            return;
        }

        string fbId = dbObject.GetString("FacebookId", string.Empty);
        if (fbId.Equals(string.Empty))
        {
            ActiveDefaultAvatar();
            return;
        }

        // StartCoroutine cannot run on an inactive object, so the download is skipped if the
        // object was deactivated while the lookup was pending.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(FetchImage("http://graph.facebook.com/" + fbId + "/picture?width=" + width + "&height=" + height));
        }

    }

    private void OnErrorCallback(PlayerIOError error)
    {
        ActiveDefaultAvatar();
    }

    private void ActiveDefaultAvatar()
    {
		if (Avatar && Avatar.gameObject)
        {
			Avatar.gameObject.SetActive(false);
		}
    }

    private IEnumerator FetchImage(string url)
    {
        var www = new WWW(url);
        // Polls once per frame until the request finishes; a request with an error leaves the
        // avatar unchanged.
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (www.error == null)
        {
            if (www.texture == null)
            {
				if (Avatar && Avatar.gameObject)
		        {
					Avatar.gameObject.SetActive(false);
				}
				
				yield return true;
            }
            
			if (Avatar)
	        {
				Avatar.mainTexture = www.texture;
			}

			if (Avatar && Avatar.gameObject)
		    {
				Avatar.gameObject.SetActive(true);
			}
        }
    }

    public void OnDisable()
    {
        ConnectUserId = string.Empty;
    }
}
