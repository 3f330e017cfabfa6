/*
 * While enabled, answers every global "click" event by requesting a switch through darkness to the
 * panel named ShowPanel. Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled
 * instance from reacting.
 */
using System;
using UnityEngine;

public class ClickHangar : MonoBehaviour
{
	public string ShowPanel = "MainPanel";
	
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
		EventDispatcher.Instance.AddEventHandler("click", OnClick);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("click", OnClick);
	}
	
	void OnClick(System.EventArgs args)
	{
		EventDispatcher.Instance.Dispatch("switchPanelThroughDarkness", new SwitchPanelEventArgs(ShowPanel));
	}
	
	/// <summary>
	/// A back press takes the same route as a click.
	/// </summary>
	void OnBackClicked()
	{
		OnClick(EventArgs.Empty);
	}
}
