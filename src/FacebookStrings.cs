/*
 * Static text for social sharing: app name, bundle id, store links built from the bundle id, an
 * icon address and message templates. Templates containing {0} or {1} use string.Format
 * placeholders: the level-up and win messages take one argument, the screenshot and achievement
 * messages take two.
 */
using UnityEngine;

public class FacebookStrings {
	
	public static readonly string AppName = "Mechs Warfare";
	public static readonly string BundleId = "com.dorsafen.mw";
	static readonly string downloadLinkBase = "http://play.google.com/store/apps/details?id=";
	public static readonly string AppIcon = "http://mwarrior.dorsafen.example//icon144.png";
	public static string DownloadLink
	{
		get
		{
			// Built on each read by appending the bundle id to the web store base.
			return downloadLinkBase + BundleId;
		}
	}
	
	static readonly string marketMagnetBase = "market://details?id=";
	public static string MarketMagnetLink
	{
		get
		{
			// Same bundle id appended to the market scheme base.
			return marketMagnetBase + BundleId;
		}
	}
	
	public static readonly string InviteTitleMessage = "Join me and become a pilot! #mechswarfare";
	/// <summary>
	/// Static readonly fields initialize in textual order, so AppName must stay declared above the
	/// messages that concatenate it, or it would still be null here.
	/// </summary>
	public static readonly string PostScreenshotMessage = "I'm playing " + AppName + " and this is my mech {0}. Join me and become a pilot! #mechswarfare Download {1}";
	public static readonly string NewAchievementMessage = "I got new achievement in " + AppName + ". {0} - {1} #mechswarfare";
	public static readonly string LevelUpMessage = "I just got level {0} in " + AppName + ". Join me and become a pilot! #mechswarfare";
	public static readonly string FacebookFirstLaunchMessage = "I'm a mech pilot in " + AppName + ". Join me and become a pilot! #mechswarfare";
	public static readonly string WinMessage = "I defeated {0}. Wanna challenge? Join me and become a pilot! #mechswarfare";
	
	
}
