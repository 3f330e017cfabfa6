/*
 * Switches between the player's own profile panel and another user's profile panel in response to
 * dispatched events, so at most one of the two is open. Each show handler hides the other panel
 * before showing its own, "hideAllPopups" closes both, and each show is reported to analytics as a
 * view. The subscriptions last from Start to OnDestroy.
 */
using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:54:36
/// Description:     Controlar los botones de los perfiles
/// </summary>
public class Profile : MonoBehaviour, IEventListener
{
	public GameObject PlayerProfile;
	public GameObject EnemyProfile;
	
	private void Start ()
	{
		AddEventHandlers ();
	}

	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	public void AddEventHandlers()
	{
	    EventDispatcher.Instance.AddEventHandler("showEnemyProfile", OnShowEnemyProfile);
	    EventDispatcher.Instance.AddEventHandler("showPlayerProfile", OnShowPlayerProfile);
	    EventDispatcher.Instance.AddEventHandler("hideAllPopups", OnHideAllPopups);
	}

	public void RemoveEventHandlers()
	{
	    EventDispatcher.Instance.RemoveEventHandler("showEnemyProfile", OnShowEnemyProfile);
        EventDispatcher.Instance.RemoveEventHandler("showPlayerProfile", OnShowPlayerProfile);
        EventDispatcher.Instance.RemoveEventHandler("hideAllPopups", OnHideAllPopups);
	}

    private void OnHideAllPopups(EventArgs args)
    {
        EnemyProfile.SetActive(false);
        PlayerProfile.SetActive(false);
    }

    private void OnShowEnemyProfile(EventArgs args)
    {
        // The arguments must be an EnemyEventArgs carrying the user id; the panel is activated
        // before Init is called on its EnemyProfile component with that id.
        EnemyEventArgs a = args as EnemyEventArgs;
        string connectUserId = a.ConnectUserId;
		
		PlayerProfile.SetActive(false);
        EnemyProfile.SetActive(true);
        EnemyProfile.GetComponent<EnemyProfile>().Init(connectUserId);
		GoogleAnalytics.SendView("Profile");
    }

    private void OnShowPlayerProfile(EventArgs args)
    {
        EnemyEventArgs a = args as EnemyEventArgs;
		
        EnemyProfile.SetActive(false);
        PlayerProfile.SetActive(true);
		GoogleAnalytics.SendView("Friend's Profile");
    }

    public bool IsAnyOpen()
    {
        // True if either panel is active on its own, whatever the state of its parents.
        return EnemyProfile.gameObject.activeSelf || PlayerProfile.gameObject.activeSelf;
    }
}
