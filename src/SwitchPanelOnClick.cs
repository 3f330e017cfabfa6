/*
 * On click, dispatches switchPanel with the panel name set in SwitchTo.
 */
using UnityEngine;

public class SwitchPanelOnClick : MonoBehaviour {
	public string SwitchTo;

	void OnClick()
	{
		SwitchToPanel(SwitchTo);
	}

	void SwitchToPanel(string panelName)
	{
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(panelName));
	}
}
