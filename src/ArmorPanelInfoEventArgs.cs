/*
 * Event payload that pairs a body context with an armor upgrade level.
 */
using System;

public class ArmorPanelInfoEventArgs : EventArgs
{
	public BodyContext Context;

	public int UpgradeLevel;

	public ArmorPanelInfoEventArgs(BodyContext context, int upgradeLevel)
	{
		this.Context = context;
		this.UpgradeLevel = upgradeLevel;
	}
}
