/*
 * Forwards a back-button event for one UI group to a target object. Awake maps each GroupId to its
 * event name, OnEnable and OnDisable subscribe and unsubscribe that name for the chosen Group, and
 * the handler calls FunctionName on Target through SendMessage, ignoring a Target without such a
 * method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HardwareBack : MonoBehaviour, IEventListener
{
    public GroupId Group;
    public GameObject Target;
    public string FunctionName = "BackClicked";

    public Dictionary<GroupId, string> _eventIds = new Dictionary<GroupId, string>();

    void Awake()
    {
        _eventIds.Add(GroupId.PanelManager, "backPanelManager");
        _eventIds.Add(GroupId.InfoHub, "backInfoHub");
        _eventIds.Add(GroupId.Popups, "backPopups");
        _eventIds.Add(GroupId.Smuggler, "backSmuggler");
        _eventIds.Add(GroupId.Tutorial, "backTutorial");
        _eventIds.Add(GroupId.Leaderboard, "backLeaderboard");
        _eventIds.Add(GroupId.Profile, "backProfile");
    }

    void OnEnable()
    {
        AddEventHandlers();
    }

    void OnDisable()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        // Awake runs before OnEnable, so the map is filled by now; a Group missing from it throws
        // KeyNotFoundException.
        EventDispatcher.Instance.AddEventHandler(_eventIds[Group], OnBackButton);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler(_eventIds[Group], OnBackButton);
    }

    private void OnBackButton(EventArgs args)
    {
        Debug.Log("Back");
        Target.SendMessage(FunctionName, SendMessageOptions.DontRequireReceiver);
    }
}
