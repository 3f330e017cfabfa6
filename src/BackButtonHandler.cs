/*
 * Keeps a stack of group and tab entries fed by dispatcher events, and turns each Escape press
 * into one "back…" event chosen by which UI is showing. Handlers are registered in Start and
 * removed in OnDestroy, so the stack only changes while this component lives. The checks run in a
 * fixed priority: popups, leaderboard, info hubs, smuggler, profile, then tutorials. Only the
 * first match dispatches, and the panel manager gets the event when none match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;
public class BackButtonHandler : MonoBehaviour, IEventListener
{
	public GameObject MessageHub;
	public GameObject FriendsHub;
	public GameObject Leaderboard;
	public GameObject Smuggler;
	public PopupTrigger Popups;
	public Profile Profile;

    public List<GameObject> Tutorials = new List<GameObject>();
	            
	/// <summary>
	/// Entries are pushed by "addToGlobalStack" and all removed by "clearGlobalStack".
	/// </summary>
	private Stack<StackItem> _globalStack = new Stack<StackItem>();
		
	void Start()
	{
		AddEventHandlers();
	}
	
	void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("addToGlobalStack", OnAddToGlobalStack);
		EventDispatcher.Instance.AddEventHandler("clearGlobalStack", OnClearGlobalStack);
		EventDispatcher.Instance.AddEventHandler("globalStackBack", OnGlobalStackBack);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("addToGlobalStack", OnAddToGlobalStack);
		EventDispatcher.Instance.RemoveEventHandler("clearGlobalStack", OnClearGlobalStack);
		EventDispatcher.Instance.RemoveEventHandler("globalStackBack", OnGlobalStackBack);
	}

	void OnAddToGlobalStack(EventArgs args)
	{
		// The cast yields null for any other EventArgs type, and reading its fields would then
		// throw, so senders of "addToGlobalStack" must pass StackItemEventArgs.
		var newPanelArgs = args as StackItemEventArgs;
		_globalStack.Push(new StackItem(newPanelArgs.GroupId, newPanelArgs.TabName));
	}
	
	void OnClearGlobalStack(EventArgs args)
	{
		_globalStack.Clear();
	}
	
	void OnGlobalStackBack(EventArgs args)
	{
	}
	
	void SwitchToGroup(string groupid)
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Debug.Log ("Back button was pressed");
			
			// A popup open over the leaderboard closes first, because this check wins before any
			// panel check.
			if (Popups.IsAnyPopupOpen())
			{
				EventDispatcher.Instance.Dispatch("backPopups", EventArgs.Empty);
			}		
			else if (Leaderboard.activeSelf)
			{
				EventDispatcher.Instance.Dispatch("backLeaderboard", EventArgs.Empty);
			}
			else if (MessageHub.activeSelf || FriendsHub.activeSelf)
			{
				EventDispatcher.Instance.Dispatch("backInfoHub", EventArgs.Empty);
			}
			else if (Smuggler.activeSelf)
			{
				EventDispatcher.Instance.Dispatch("backSmuggler", EventArgs.Empty);
			}	
			else if (Profile.IsAnyOpen())
			{
				EventDispatcher.Instance.Dispatch("backProfile", EventArgs.Empty);
			}	
			else if (Tutorials.Any(o => o.activeInHierarchy))
			{
                EventDispatcher.Instance.Dispatch("backTutorial", EventArgs.Empty);
            }
			else
			{
				EventDispatcher.Instance.Dispatch("backPanelManager", EventArgs.Empty);
			}
		}
	}
}

/// <summary>
/// Group id and tab name pair held by the global stack; the constructor takes the group id first.
/// </summary>
public class StackItem
{
	public string Tabname;
	public string GroupId;
	
	public StackItem(string groupid,string tabname)
	{
		Tabname = tabname;
		GroupId = groupid;
	}
}
