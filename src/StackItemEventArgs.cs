/*
 * Event data naming a group and a tab; the nested Groups and TabNames classes hold the string
 * constants for those names, and other code uses TabNames directly as panel names.
 */
using System;

public class StackItemEventArgs : EventArgs
{
	public string GroupId;
	public string TabName;

	/// <summary>
	/// Group ids, all lowercase.
	/// </summary>
	public class Groups
	{
		public const string PanelManager = "panelmanager";
		public const string Leaderboard = "leaderboard";
		public const string InfoHub = "infohub";
		public const string Smuggler = "smuggler";
		public const string Popups = "popups";
		public const string Tutorial = "tutorial";
		public const string Profile = "profile";
	}

	/// <summary>
	/// Panel and popup names; WindowManager passes MainMenuPanel and BattleSearch as switchPanel
	/// targets.
	/// </summary>
	public class TabNames
	{
		public const string BattleSearch = "BattleSearch";
		public const string BoostsPanel = "BoostsPanel";
		public const string CurrencyPanel = "CurrencyPanel";
		public const string MainMenuPanel = "MainMenuPanel";
		public const string MainPanel = "MainPanel";
		public const string MyMechsPanel = "MyMechsPanel";
		public const string OptionsPanel = "OptionsPanel";
		public const string PaintPanel = "PaintPanel";
		public const string PreMatchingPanel = "PreMatchingPanel";
		public const string ShowOffPanel = "ShowOffPanel";
		public const string StorePanel = "StorePanel";
		public const string UpgradeArmorPanel = "UpgradeArmorPanel";
		public const string UpgradePowerUpPanel = "UpgradePowerUpPanel";
		public const string UpgradeWeaponPanel = "UpgradeWeaponPanel";
		public const string WaitingPanel = "WaitingPanel";

		public const string DoesntMatter = "DoesntMatter";
		#region Popups
		public const string ConfirmPopup = "ConfirmPopup";
		public const string DailyBonusPopup = "DailyBonusPopup";
		public const string NewLevelPopUp = "NewLevelPopUp";
		public const string QuickEnergyPopup = "QuickEnergyPopup";
		/// <summary>
		/// These two values begin lowercase, unlike the other tab names, so code matching them must
		/// use the constants rather than retyping the name.
		/// </summary>
		public const string SmugglerStep1 = "smugglerStep1";
		public const string SmugglerStep2 = "smugglerStep2";
		#endregion Popups
	}
}
