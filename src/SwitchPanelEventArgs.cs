/*
 * Event payload that carries the name of the panel to switch to.
 */
using System;

public class SwitchPanelEventArgs : EventArgs
{
	public string PanelName;

	public SwitchPanelEventArgs(string panelName)
	{
		this.PanelName = panelName;
	}
}
