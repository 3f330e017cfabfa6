/*
 * Exercises the hangar screen's Unity components under xUnit. Each test signs a player in and
 * builds only the scene parts it needs. It then drives them with EventDispatcher messages, escape
 * presses, direct button handlers or a server message. Finally it checks widget text, active
 * flags, player fields and the player's stored database fields. The private builders at the end
 * create each object inactive, fill its public fields by reflection and then activate it, so
 * components start with their references already set. Tests share EventDispatcher.Instance and
 * World and sign in first, since the builders and assertions read the signed-in player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Network;
using PlayerIOClient;
using UnityEngine;
using Xunit;

/// <summary>Hangar start, panels and popups, mech store, armour, weapons, power-ups.</summary>
public class HangarTests
{
	/// <summary>
	/// Seeds the stored level, last level-up popup level, XP, both currencies and rank, then builds
	/// the top-bar widgets, the rank view and the hangar. The level-up popup is the only popup
	/// recorded, since the last popup level 2 is below level 3.
	/// </summary>
	[Fact]
	public void HangarStartShowsThePlayerOnTheTopBarAndBuildsTheRobot()
	{
		var player = World.SignIn();
		var stored = World.Stored(player);
		stored.Set("Level", 3u);
		stored.Set("LastLevelUpPopupLevel", 2u);
		stored.Set("XP", 60u);
		stored.Set("SoftCurrency", 1234);
		stored.Set("HardCurrency", 56);
		stored.Set("Rank", 1500);
		var shown = World.Record("showHangarPopup");
		var soft = Widget<UILabel, SoftCurrencyLabelView>();
		var hard = Widget<UILabel, HardCurrencyLabelView>();
		var level = Widget<UILabel, LevelLabelView>();
		var xp = Widget<UISliderNG, ExperienceProgressBarView>();
		var energy = Widget<UILabel, EnergyLabelView>();
		var rank = Build<PlayerRank>("Rank");
		World.Add<RequestEnergy>("Energy");
		var hangar = World.BuildHangar();
		World.Frames(20);
		// The energy label later shows 7, the first value carried by this service room message.
		World.ServiceRoom.Receive(Message.Create("pl_energy_used", 7, 120f, false));
		World.Frames(2);

		// 1234 soft currency is expected with a thousands separator.
		Assert.Equal("1,234", soft.text);
		Assert.Equal("56", hard.text);
		Assert.Equal("Lvl: 3-", level.text);
		// The bar holds the XP fraction of the current level: 60 divided by the XP needed at level
		// 3, compared to three decimal places.
		Assert.Equal(60f / GameEconomics.Instance.XpToLevelUp(3), xp.sliderValue, 3);
		Assert.EndsWith("1500", rank.RankPlayer.text);
		Assert.Equal("7", energy.text);
		var robot = player.PlayerRobot;
		// The player's robot ends up under the hangar's robot transform, with a HangarRobot
		// component and the hangar cubemap on its mesh material.
		Assert.Same(hangar.PlayerRobot.transform, robot.transform.parent);
		Assert.NotNull(robot.GetComponent<HangarRobot>());
		Assert.Equal("hangar-cubemap", robot.GetComponentInChildren<MeshRenderer>().material.GetTexture("_Cube").name);
		Assert.Equal(new[] { HangarPopups.LevelUpPopup }, shown.Select(a => ((PopupEventArgs)a).Popup));
	}

	/// <summary>
	/// Each row gives the last level-up popup level (0 leaves it unset), whether the first free
	/// fight and the hard currency replenish are done, the restore press count, and which popups
	/// should show. At level 3, a last popup level of 3 or none shows no level-up popup. The
	/// replenish popup shows only in the second row: fight done, no replenish yet, one restore
	/// press.
	/// </summary>
	[Theory]
	[InlineData(0u, false, false, 0, false, false)]
	[InlineData(3u, true, false, 1, false, true)]
	[InlineData(3u, true, true, 1, false, false)]
	[InlineData(3u, true, false, 0, false, false)]
	public void HangarStartShowsTheLevelUpAndReplenishPopupsOnlyWhenDue(uint lastPopupLevel, bool firstFightDone, bool replenished, int restores, bool levelUp, bool replenish)
	{
		var player = World.SignIn();
		var stored = World.Stored(player);
		stored.Set("Level", 3u);
		// Zero keeps the key absent from the stored object rather than writing a zero.
		if (lastPopupLevel > 0)
		{
			stored.Set("LastLevelUpPopupLevel", lastPopupLevel);
		}
		player.FirstFreeFightDone = firstFightDone;
		player.ReplenishHardCurrencyDone = replenished;
		player.RestorePressedCount = restores;
		var shown = World.Record("showHangarPopup");
		World.BuildHangar();
		World.Frames(2);

		var popups = shown.Select(a => ((PopupEventArgs)a).Popup).ToList();
		Assert.Equal(levelUp, popups.Contains(HangarPopups.LevelUpPopup));
		Assert.Equal(replenish, popups.Contains(HangarPopups.ReplenishPopup));
	}

	/// <summary>
	/// Opens the store panel with a button and the rate-us popup over it. The first escape closes
	/// only the popup. The second reaches the store's HardwareBack, which returns to the main menu.
	/// </summary>
	[Fact]
	public void PanelsSwitchAndTheBackKeyClosesAPopupThenGoesBack()
	{
		World.SignIn();
		var panels = BuildPanels();
		var popups = BuildPopups();
		BuildBackButtonHandler(popups);
		var store = panels.Panels[1];
		var back = new GameObject("BackButton");
		back.transform.parent = store.transform;
		back.AddComponent<SwitchPanelOnClick>().SwitchTo = "MainMenuPanel";
		// The store's HardwareBack calls OnClick on the back button, whose SwitchPanelOnClick
		// targets MainMenuPanel.
		var hardwareBack = store.AddComponent<HardwareBack>();
		hardwareBack.Target = back;
		hardwareBack.FunctionName = "OnClick";
		var storeButton = World.Add<SwitchPanelOnClick>("StoreButton");
		storeButton.SwitchTo = "StorePanel";
		World.Frames(1);

		storeButton.SendMessage("OnClick");
		Assert.Equal(new[] { "StorePanel" }, Active(panels));
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		Assert.True(popups.RateUsPopup.activeSelf);

		Input.PressKey(KeyCode.Escape);
		World.Frames(1);
		Assert.False(popups.RateUsPopup.activeSelf);
		Assert.Equal(new[] { "StorePanel" }, Active(panels));
		Input.PressKey(KeyCode.Escape);
		World.Frames(1);
		Assert.Equal(new[] { "MainMenuPanel" }, Active(panels));
	}

	/// <summary>
	/// Switches to Store twice, then to UpgradeArmor. Going back gives Store, MainMenu, MainMenu.
	/// So the repeated Store switch leaves no extra step, and going back with nothing left stays on
	/// the main menu.
	/// </summary>
	[Fact]
	public void PanelManagerGoesBackThroughItsStack()
	{
		World.SignIn();
		var panels = BuildPanels();
		World.Frames(1);
		foreach (var name in new[] { "StorePanel", "StorePanel", "UpgradeArmorPanel" })
		{
			EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs(name));
		}
		var shown = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			EventDispatcher.Instance.Dispatch("switchPanelToPreviousPanel");
			shown.Add(Active(panels).Single());
		}
		Assert.Equal(new[] { "StorePanel", "MainMenuPanel", "MainMenuPanel" }, shown);

		// After the stack is cleared while Store is showing, a back request has nowhere to go and
		// Store stays active.
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("StorePanel"));
		EventDispatcher.Instance.Dispatch("clearPanelManagerStack");
		EventDispatcher.Instance.Dispatch("switchPanelToPreviousPanel");
		Assert.Equal(new[] { "StorePanel" }, Active(panels));
	}

	/// <summary>
	/// Covers showing and hiding a popup, the rate-us block, the confirm popup's text and callback,
	/// and the two not-enough popups. Each not-enough popup, once confirmed, leads to the currency
	/// panel's tab for the missing money.
	/// </summary>
	[Fact]
	public void PopupsShowHideAndConfirm()
	{
		World.SignIn();
		var panels = BuildPanels();
		var popups = BuildPopups();
		var tabs = World.Record("SwitchTabCurrencyPanel");
		World.Frames(1);

		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		Assert.True(popups.RateUsPopup.activeSelf);
		EventDispatcher.Instance.Dispatch("hideHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		Assert.False(popups.RateUsPopup.activeSelf);
		// With this PlayerPrefs flag set to 1, the show request opens no popup at all.
		PlayerPrefs.SetInt("isRatedUs", 1);
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		Assert.False(popups.IsAnyPopupOpen());

		bool confirmed = false;
		EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs("Title", "Message", () => confirmed = true));
		Assert.True(popups.ConfirmPopup.gameObject.activeSelf);
		Assert.Equal("Title", popups.ConfirmPopup.Title.text);
		Assert.Equal("Message", popups.ConfirmPopup.Message.text);
		// Confirming runs the callback and also closes the popup.
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.True(confirmed);
		Assert.False(popups.ConfirmPopup.gameObject.activeSelf);

		EventDispatcher.Instance.Dispatch("notEnoughCredits", new GoToStoreEventArgs());
		Assert.Equal("Not enough credits", popups.ConfirmPopup.Title.text);
		popups.ConfirmPopup.OnConfirmClicked();
		// Confirming the credits popup switches the panels to CurrencyPanel.
		Assert.Equal(new[] { "CurrencyPanel" }, Active(panels));
		EventDispatcher.Instance.Dispatch("notEnoughMaterialX");
		Assert.Equal("Not enough Material X", popups.ConfirmPopup.Title.text);
		popups.ConfirmPopup.OnConfirmClicked();
		// The two confirms ask for the Credits tab and then the Material tab, in that order.
		Assert.Equal(new[] { CurrencyPanelTab.Credits, CurrencyPanelTab.Material }, tabs.Select(a => ((SwitchCurrencyPanelTabEventArgs)a).Tab));
	}

	/// <summary>
	/// Opens seven parts at once, each closing its own way, then presses escape eight times. The
	/// order of back events shows the priority: popups first (two are open, so two presses), then
	/// leaderboard, info hub, smuggler, profile and tutorial. The panel manager comes last, once
	/// nothing else is open.
	/// </summary>
	[Fact]
	public void BackKeyGoesToTheTopmostOpenPartFirst()
	{
		World.SignIn();
		var popups = BuildPopups();
		var handler = BuildBackButtonHandler(popups);
		// The info hub's buttons hear their back event; each other part's HardwareBack calls its target's close method.
		var hub = World.Add<InfoHubButtonHundler>("InfoHubButtons");
		hub.Messages = handler.MessageHub;
		hub.Friends = handler.FriendsHub;
		var close = World.Child(handler.Leaderboard, "CloseButton").AddComponent<ActiveObject>();
		close.ActivePopup = handler.Leaderboard;
		Back(handler.Leaderboard, GroupId.Leaderboard, close, "OnClick");
		var steps = handler.Smuggler.AddComponent<CloseAllStep>();
		// The smuggler closes through CloseAllStep, given one step child and the smuggler object
		// as its group.
		steps.Steps = new[] { World.Child(handler.Smuggler, "Step") };
		steps.GroupStep = handler.Smuggler;
		Back(handler.Smuggler, GroupId.Smuggler, steps, "CloseStepAll");
		// Profile's object is built inactive, so it must be activated before its enemy profile
		// child can be active in the hierarchy.
		handler.Profile.gameObject.SetActive(true);
		var profile = handler.Profile.EnemyProfile;
		Back(profile, GroupId.Profile, profile.AddComponent<EnemyProfile>(), "Close");
		var tutorial = new GameObject("SmugglerTutorial");
		tutorial.SetActive(false);
		handler.Tutorials.Add(tutorial);
		var cancel = World.Child(tutorial, "CancelButton").AddComponent<CancelButton>();
		// The cancel button knows the tutorial as its current step and the smuggler step as the
		// one to activate.
		cancel.CurrentStep = tutorial;
		cancel.ActiveSetStep = steps.Steps[0];
		Back(tutorial, GroupId.Tutorial, cancel, "CancelStep");
		var heard = new List<string>();
		foreach (var name in new[] { "backPopups", "backLeaderboard", "backInfoHub", "backSmuggler", "backProfile", "backTutorial", "backPanelManager" })
		{
			// Each listener records its own event name, so heard lists the back events in the
			// order the handler raised them.
			EventDispatcher.Instance.AddEventHandler(name, a => heard.Add(name));
		}
		foreach (var part in new[] { handler.Leaderboard, handler.FriendsHub, handler.Smuggler, profile, tutorial, popups.QuickEnergyPopup, popups.RateUsPopup })
		{
			part.SetActive(true);
		}
		World.Frames(1);

		// Eight presses: two for the two open popups, one for each of the five other parts, and
		// one left for the panel manager.
		for (int i = 0; i < 8; i++)
		{
			Input.PressKey(KeyCode.Escape);
			World.Frames(1);
		}
		Assert.Equal(new[] { "backPopups", "backPopups", "backLeaderboard", "backInfoHub", "backSmuggler", "backProfile", "backTutorial", "backPanelManager" }, heard);
	}

	/// <summary>
	/// With 1500 soft currency, legion-mk1 costs 1000, leaving 500 on the player and in the stored
	/// object. The stored Mechs array grows to two entries, the item's icon shows it bought, and
	/// the rate-us popup opens after the purchase.
	/// </summary>
	[Fact]
	public void MechStoreBuysTheChosenMechWithSoftCurrency()
	{
		var player = World.SignIn();
		Money(player, 1500, 0);
		World.BuildHangar();
		var popups = BuildPopups();
		var panel = BuildMechStore();
		World.Frames(2);

		var item = StoreItem("legion-mk1");
		item.OnClick();
		Assert.True(panel.BuyButton.activeSelf);
		Assert.Equal("1000", panel.SoftCurrencyPrice.text);
		panel.OnBuyClicked();

		Assert.Equal(500, player.SoftCurrency);
		Assert.Equal("legion-mk1", player.CurrentMechContext.Body.Id);
		Assert.Equal(500, World.Stored(player).GetInt("SoftCurrency"));
		Assert.Equal(2, World.Stored(player).GetArray("Mechs").Count);
		Assert.Equal("icon-buyed-item", item.StatusIcon.spriteName);
		Assert.True(popups.RateUsPopup.activeSelf);
	}

	/// <summary>
	/// Each row gives the mech, starting soft and hard currency, expected remaining soft and hard,
	/// and the expected popup title, or null for a purchase. techno-mk1 bought from 60 hard leaves
	/// 10, so it costs 50. legion-mk1 with 10 soft and techno-mk1 with 10 hard are refused with the
	/// matching popup, and both balances stay as they were.
	/// </summary>
	[Theory]
	[InlineData("techno-mk1", 0, 60, 0, 10, null)]
	[InlineData("legion-mk1", 10, 0, 10, 0, "Not enough credits")]
	[InlineData("techno-mk1", 0, 10, 0, 10, "Not enough Material X")]
	public void MechStoreTakesHardCurrencyOrOffersTheCurrencyStore(string mech, int soft, int hard, int softLeft, int hardLeft, string popup)
	{
		var player = World.SignIn();
		Money(player, soft, hard);
		World.BuildHangar();
		var popups = BuildPopups();
		var panel = BuildMechStore();
		World.Frames(2);

		StoreItem(mech).OnClick();
		panel.OnBuyClicked();

		Assert.Equal(softLeft, player.SoftCurrency);
		// The second argument is the default returned when the stored object lacks the key.
		Assert.Equal(hardLeft, World.Stored(player).GetInt("HardCurrency", hard));
		Assert.Equal(popup == null, player.Mechs.Any(m => m.Body.Id == mech));
		Assert.Equal(popup != null, popups.ConfirmPopup.gameObject.activeSelf);
		if (popup != null)
		{
			Assert.Equal(popup, popups.ConfirmPopup.Title.text);
		}
	}

	/// <summary>
	/// legion-mk2 is locked, with an unlock cost of 15 hard. With 10 the confirm spends nothing and
	/// turns the popup into the not-enough one. With 20 it spends 15, leaving 5, stores the id in
	/// UnlockedItems and shows the buy button. Buying the mech then removes the unlock entry from
	/// the player's list.
	/// </summary>
	[Fact]
	public void MechStoreUnlocksAMechEarlyWithHardCurrency()
	{
		var player = World.SignIn();
		Money(player, 5000, 10);
		World.BuildHangar();
		var popups = BuildPopups();
		var panel = BuildMechStore();
		World.Frames(2);

		StoreItem("legion-mk2").OnClick();
		Assert.True(panel.Locked.activeSelf);
		Assert.False(panel.BuyButton.activeSelf);
		Assert.Equal("15", panel.UnlockCostLabel.text);
		panel.OnUnlockClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(10, player.HardCurrency);
		Assert.Equal("Not enough Material X", popups.ConfirmPopup.Title.text);

		player.HardCurrency = 20;
		panel.OnUnlockClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(5, player.HardCurrency);
		Assert.Equal(new[] { "legion-mk2" }, World.Stored(player).GetArray("UnlockedItems").Cast<string>());
		Assert.True(panel.BuyButton.activeSelf);
		Assert.False(panel.Locked.activeSelf);

		panel.OnBuyClicked();
		Assert.Equal("legion-mk2", player.CurrentMechContext.Body.Id);
		Assert.Empty(player.UnlockedItems);
	}

	/// <summary>
	/// Soft currency is exactly MechCost(0, 1) plus MechCost(0, 2), so two upgrades spend it all.
	/// The first upgrade leaves cost2. Level 2 then shows locked, costing 2 of the 5 hard, and the
	/// unlock is stored under the mech's name. The second upgrade spends the rest and clears that
	/// unlock entry.
	/// </summary>
	[Fact]
	public void ArmourUpgradeSpendsCreditsAndALockedLevelUnlocksWithHardCurrency()
	{
		var player = World.SignIn();
		int cost1 = GameEconomics.Instance.MechCost(0, 1), cost2 = GameEconomics.Instance.MechCost(0, 2);
		player.SoftCurrency = cost1 + cost2;
		player.HardCurrency = 5;
		var popups = BuildPopups();
		var armour = Build<ArmorPanelVeiw>("UpgradeArmorPanel");
		var bottom = new GameObject("BottomSprite");
		bottom.transform.localPosition = new Vector3(0, -100, 0);
		var line = Build<UpgradeAnimation>("PreviewLine", u => u.BottomSpriteTransform = bottom);
		var mech = player.CurrentMechContext;
		EventDispatcher.Instance.Dispatch("armorPanelInfo", new ArmorPanelInfoEventArgs(mech.Body, 0));
		Assert.True(armour.UdgradeButton.activeSelf);
		Assert.Equal(cost1.ToString(), armour.Price.text);

		armour.UpdateArmor();
		Assert.Equal(1u, mech.UpgradeLevel);
		Assert.Equal(cost2, player.SoftCurrency);
		// Element 2 of the first stored mech array holds its armour upgrade level.
		Assert.Equal(1u, ((DatabaseArray)World.Stored(player).GetArray("Mechs")[0]).GetUInt(2));
		// Halfway through, the preview line's sprites meet, each moved from its own start.
		World.Frames(1, 0.5f);
		Assert.Equal((-50f, -50f), (line.TopSpriteTransform.transform.localPosition.y, bottom.transform.localPosition.y));
		Assert.True(armour.Items[0].activeSelf);
		Assert.True(armour.Lock.activeSelf);
		Assert.False(armour.UdgradeButton.activeSelf);
		Assert.Equal("2", armour.UnlockCostLabel.text);

		armour.OnUnlockClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(3, player.HardCurrency);
		Assert.Equal(new[] { mech.Name }, World.Stored(player).GetArray("UnlockedItems").Cast<string>());
		Assert.False(armour.Lock.activeSelf);
		Assert.True(armour.UdgradeButton.activeSelf);

		armour.UpdateArmor();
		Assert.Equal(2u, mech.UpgradeLevel);
		Assert.Equal(0, player.SoftCurrency);
		Assert.Empty(player.UnlockedItems);
	}

	/// <summary>
	/// Three refusals. At level 10 with no credits the upgrade is refused. Back at level 1 with
	/// upgrade level 1 and no hard currency, the unlock is refused. At upgrade level 5 the upgrade
	/// spends nothing and opens no popup, even with 100000 credits, and the panel shows its
	/// deactivated upgrade button.
	/// </summary>
	[Fact]
	public void ArmourRefusesWithoutTheMoneyAndStopsAtLevelFive()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var armour = Build<ArmorPanelVeiw>("UpgradeArmorPanel");
		var mech = player.CurrentMechContext;
		player.Level = 10;

		armour.UpdateArmor();
		Assert.Equal(0u, mech.UpgradeLevel);
		Assert.Equal("Not enough credits", popups.ConfirmPopup.Title.text);
		popups.ConfirmPopup.OnCloseClicked();

		player.Level = 1;
		mech.UpgradeLevel = 1;
		armour.OnUnlockClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Empty(player.UnlockedItems);
		Assert.Equal("Not enough Material X", popups.ConfirmPopup.Title.text);
		popups.ConfirmPopup.OnCloseClicked();

		mech.UpgradeLevel = 5;
		player.SoftCurrency = 100000;
		armour.UpdateArmor();
		Assert.Equal(5u, mech.UpgradeLevel);
		Assert.Equal(100000, player.SoftCurrency);
		Assert.False(popups.ConfirmPopup.gameObject.activeSelf);
		EventDispatcher.Instance.Dispatch("armorPanelInfo", new ArmorPanelInfoEventArgs(mech.Body, 5));
		Assert.True(armour.UpgradeDeactivateButton.activeSelf);
		Assert.False(armour.UdgradeButton.activeSelf);
	}

	/// <summary>
	/// The cannon is weapon 1, and soft currency covers exactly one upgrade at its tier. Clicking
	/// it in the left slot clears its unread flag and saves the slot choice. The upgrade spends all
	/// the credits. The next level is locked and is unlocked for 2 of the 5 hard currency.
	/// </summary>
	[Fact]
	public void WeaponSwitchInASlotIsSavedThenUpgradedAndUnlocked()
	{
		var player = World.SignIn();
		var mech = player.CurrentMechContext;
		var cannon = mech.Weapons[1];
		Money(player, GameEconomics.Instance.WeaponCost((int)cannon.Tier, 1), 5);
		World.BuildHangar();
		var popups = BuildPopups();
		var panel = Build<WeaponPanelView>("UpgradeWeaponPanel");
		Build<WeaponListView>("WeaponList", l => l.Prefab = Prefab(typeof(WeaponListItem), typeof(WeaponItemNewIcon)));
		World.Frames(1);
		var unread = player.MechsUnread.Single(u => u.Mechid == mech.Name);
		// Flag 2 belongs to the cannon in the left slot: weapon index 1 times 2 plus slot 0, the
		// same formula ShowWeapons uses.
		unread.WeaponsUpgrades[2] = true;
		ShowWeapons(player, WeaponSlot.Left);
		Assert.True(WeaponItem(cannon).GetComponent<WeaponItemNewIcon>().Icon.activeSelf);
		Assert.False(WeaponItem(mech.Weapons[2]).GetComponent<WeaponItemNewIcon>().Icon.activeSelf);

		WeaponItem(cannon).OnWeaponClick();
		Assert.False(unread.WeaponsUpgrades[2]);
		Assert.Equal(1, mech.LeftWeaponIndex);
		// Element 3 of the stored mech array holds the left weapon index.
		Assert.Equal(1, ((DatabaseArray)World.Stored(player).GetArray("Mechs")[0]).GetInt(3));
		Assert.Equal(cannon.Name, panel.WeaponName.text);
		Assert.True(panel.UdgradeButton.activeSelf);

		panel.SendMessage("UpdateWeapon");
		Assert.Equal(1u, mech.WeaponUpgrades[2]);
		// Weapon upgrade levels are stored from element 5 of the mech array, so upgrade 2 lands at
		// element 7.
		Assert.Equal(1u, ((DatabaseArray)World.Stored(player).GetArray("Mechs")[0]).GetUInt(5 + 2));
		Assert.Equal(0, player.SoftCurrency);
		Assert.True(panel.Items[0].activeSelf);
		Assert.True(panel.Lock.activeSelf);
		Assert.Equal("2", panel.UnlockedPriceLabel.text);

		panel.SendMessage("OnUnlockClicked");
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(3, player.HardCurrency);
		// The unlock key joins mech name, weapon name and the locked level 2 with hyphens.
		Assert.Equal(new[] { mech.Name + "-" + cannon.Name + "-2" }, World.Stored(player).GetArray("UnlockedItems").Cast<string>());
		Assert.False(panel.Lock.activeSelf);
		Assert.True(panel.UdgradeButton.activeSelf);
	}

	/// <summary>
	/// Picks weapon 2 for the right slot, which leaves the left index at 0 and is stored at element
	/// 4. Its upgrade entry is 2 times 2 plus slot 1, which gives 5. With no money the upgrade and
	/// the level-1 unlock are both refused, and at level 5 nothing is spent.
	/// </summary>
	[Fact]
	public void WeaponRightSlotAndTheRefusals()
	{
		var player = World.SignIn();
		var mech = player.CurrentMechContext;
		World.BuildHangar();
		var popups = BuildPopups();
		var panel = Build<WeaponPanelView>("UpgradeWeaponPanel");
		Build<WeaponListView>("WeaponList", l => l.Prefab = Prefab(typeof(WeaponListItem), typeof(WeaponItemNewIcon)));
		World.Frames(1);
		ShowWeapons(player, WeaponSlot.Right);

		WeaponItem(mech.Weapons[2]).OnWeaponClick();
		Assert.Equal(2, mech.RightWeaponIndex);
		Assert.Equal(0, mech.LeftWeaponIndex);
		Assert.Equal(2, ((DatabaseArray)World.Stored(player).GetArray("Mechs")[0]).GetInt(4));

		panel.SendMessage("UpdateWeapon");
		Assert.Equal(0u, mech.WeaponUpgrades[5]);
		Assert.Equal("Not enough credits", popups.ConfirmPopup.Title.text);
		popups.ConfirmPopup.OnCloseClicked();

		mech.WeaponUpgrades[5] = 1;
		// The panel is told the new level 1 through the same info event ShowWeapons sends.
		EventDispatcher.Instance.Dispatch("weaponPanelWeaponInfo", new WeaponPanelWeaponInfoEventArgs(mech.Weapons[2], 1, WeaponSlot.Right));
		panel.SendMessage("OnUnlockClicked");
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Empty(player.UnlockedItems);
		Assert.Equal("Not enough Material X", popups.ConfirmPopup.Title.text);

		mech.WeaponUpgrades[5] = 5;
		player.SoftCurrency = 100000;
		panel.SendMessage("UpdateWeapon");
		Assert.Equal(5u, mech.WeaponUpgrades[5]);
		Assert.Equal(100000, player.SoftCurrency);
	}

	/// <summary>
	/// Soft currency covers exactly two d1 power-ups. For each slot, the panel is pointed at that
	/// slot and the item is clicked, bought and equipped. Afterwards slot 1 holds d1, so the button
	/// reads Unequip, and clicking it empties slot B.
	/// </summary>
	[Fact]
	public void PowerUpsAreBoughtEquippedInBothSlotsAndUnequipped()
	{
		var player = World.SignIn();
		var d1 = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContexts()["pu-d1"];
		player.SoftCurrency = 2 * d1.SoftCurrency;
		var panel = Build<PowerUpPanelView>("UpgradePowerUpPanel");
		var list = Build<PowerUpListView>("PowerUpList", l =>
		{
			l.Prefab = Prefab(typeof(PowerUpItem));
			l.ScrollList = World.Add<UIPanelNG>("ScrollList");
			l.ScrollList.gameObject.AddComponent<UIDraggablePanel>();
		});
		World.Frames(1);
		var item = UnityEngine.Object.FindObjectsOfType(typeof(PowerUpItem)).Cast<PowerUpItem>().Single(i => i.Context == d1);

		for (int slot = 0; slot < 2; slot++)
		{
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(player.ChosenPowerUps[slot], slot));
			item.OnClick();
			// Before buying, only the deactivated equip button shows; after the purchase the
			// active Equip button replaces it.
			Assert.True(panel.EquipDeactiveButton.activeSelf);
			panel.SendMessage("OnBuyClicked");
			Assert.True(panel.EquipButton.activeSelf);
			Assert.Equal("Equip", panel.EquipLabel.text);
			panel.SendMessage("OnEquipClicked");
			Assert.Same(d1, player.ChosenPowerUps[slot]);
		}
		Assert.Equal(0, player.SoftCurrency);
		// Two purchases give a zero-padded count of 02.
		Assert.Equal("02", item.CountLabel.text);
		Assert.Equal(d1.Icon, panel.SlotBIcon.spriteName);
		Assert.Equal(new[] { "pu-d1", "pu-d1" }, World.Stored(player).GetArray("PowerUps").Cast<string>());
		// Each inventory entry is an array of the power-up id followed by its count.
		var counts = (DatabaseArray)World.Stored(player).GetArray("PowerUpsInventory")[0];
		Assert.Equal("pu-d1", counts.GetString(0));
		Assert.Equal(2, counts.GetInt(1));

		Assert.Equal("Unequip", panel.EquipLabel.text);
		panel.SendMessage("OnEquipClicked");
		Assert.Null(player.ChosenPowerUps[1]);
		Assert.Equal("icon-pwr-empty", panel.SlotBIcon.spriteName);
		// An emptied slot is stored as an empty string.
		Assert.Equal(new[] { "pu-d1", "" }, World.Stored(player).GetArray("PowerUps").Cast<string>());
		list.gameObject.SetActive(false);
		// Deactivating the list also disables the scroll list's draggable panel.
		Assert.False(list.ScrollList.GetComponent<UIDraggablePanel>().enabled);
	}

	/// <summary>
	/// With no money, d1 is refused for credits and d3 for Material X. Equip clicked after each
	/// refusal changes nothing: no power-up has a positive count and both slots stay null.
	/// </summary>
	[Fact]
	public void PowerUpsWantTheMoneyAndAnUnusedOneToEquip()
	{
		var player = World.SignIn();
		var powerUps = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContexts();
		var popups = BuildPopups();
		var panel = Build<PowerUpPanelView>("UpgradePowerUpPanel");
		var shown = new List<string>();
		foreach (var id in new[] { "pu-d1", "pu-d3" })
		{
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(powerUps[id], 0));
			panel.SendMessage("OnBuyClicked");
			shown.Add(popups.ConfirmPopup.Title.text);
			panel.SendMessage("OnEquipClicked");
		}
		Assert.Equal(new[] { "Not enough credits", "Not enough Material X" }, shown);
		Assert.DoesNotContain(player.PowerUpsCounts, p => p.Value > 0);
		Assert.Equal(new PowerUpContext[] { null, null }, player.ChosenPowerUps);
	}

	// ---- scene builders ----

	/// <summary>The player's money, as the hangar start loads it from the player object.</summary>
	private static void Money(SyncPlayer player, int soft, int hard)
	{
		// The same amounts go to the player's fields and to its stored object, so both start
		// equal.
		player.SoftCurrency = soft;
		player.HardCurrency = hard;
		World.Stored(player).Set("SoftCurrency", soft);
		World.Stored(player).Set("HardCurrency", hard);
	}

	private static TWidget Widget<TWidget, TView>() where TWidget : Component where TView : Component
	{
		// The widget's object is named after the view type, and the view is added beside the
		// widget on that same object.
		var widget = World.Add<TWidget>(typeof(TView).Name);
		widget.gameObject.AddComponent<TView>();
		return widget;
	}

	private static string[] Active(PanelManager panels)
	{
		// Gives the names of the active panels, in the manager's list order.
		return panels.Panels.Where(p => p.activeSelf).Select(p => p.name).ToArray();
	}

	/// <summary>The hangar's panel manager with its listener; the main menu panel shows first.</summary>
	private static PanelManager BuildPanels()
	{
		// Built inactive so that PanelManager's Awake and OnEnable run only after its panels and
		// _currentPanel are set.
		var go = new GameObject("PanelManager");
		go.SetActive(false);
		var manager = go.AddComponent<PanelManager>();
		foreach (var name in new[] { "MainMenuPanel", "StorePanel", "UpgradeArmorPanel", "UpgradeWeaponPanel", "UpgradePowerUpPanel", "CurrencyPanel" })
		{
			// Count is 0 only for the first name, so MainMenuPanel is the only panel that starts
			// active.
			manager.Panels.Add(Child(manager, name, manager.Panels.Count == 0));
		}
		manager._currentPanel = manager.Panels[0];
		go.AddComponent<PanelManagerEventListener>();
		go.SetActive(true);
		return manager;
	}

	/// <summary>The popup trigger with its popups, all closed.</summary>
	private static PopupTrigger BuildPopups()
	{
		var popups = Build<PopupTrigger>("Popups");
		// Build's Fill gives every GameObject field an active child, so each popup object is
		// closed here afterwards.
		foreach (var field in typeof(PopupTrigger).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			((GameObject)field.GetValue(popups)).SetActive(false);
		}
		return popups;
	}

	private static BackButtonHandler BuildBackButtonHandler(PopupTrigger popups)
	{
		var go = new GameObject("BackButtonHandler");
		go.SetActive(false);
		var handler = go.AddComponent<BackButtonHandler>();
		// Popups is set before Fill, and Fill skips fields already holding an object, so this
		// reference is kept.
		handler.Popups = popups;
		Fill(handler);
		// These parts were filled as active children or, for Profile's objects, one level deep;
		// all are closed so that each test opens only what it needs.
		foreach (var hub in new[] { handler.MessageHub, handler.FriendsHub, handler.Leaderboard, handler.Smuggler, handler.Profile.PlayerProfile, handler.Profile.EnemyProfile })
		{
			hub.SetActive(false);
		}
		go.SetActive(true);
		return handler;
	}

	/// <summary>A part's HardwareBack, added while the part is closed: once it opens, the group's back event calls the target's method.</summary>
	private static void Back(GameObject part, GroupId group, Component target, string function)
	{
		var back = part.AddComponent<HardwareBack>();
		back.Group = group;
		back.Target = target.gameObject;
		back.FunctionName = function;
	}

	/// <summary>The mech store: the info panel, then the list with its grid and item prefab.</summary>
	private static MechStorePanelView BuildMechStore()
	{
		var panel = Build<MechStorePanelView>("MechStorePanel");
		// Built after the panel, so the info panel already exists when the list starts up.
		Build<MechStoreListView>("MechStoreList", list => list.Prefab = Prefab(typeof(MechStoreItem)));
		return panel;
	}

	private static MechStoreItem StoreItem(string bodyId)
	{
		// Single throws unless exactly one item in the scene has this body id.
		return UnityEngine.Object.FindObjectsOfType(typeof(MechStoreItem)).Cast<MechStoreItem>().Single(i => i.Context.Body.Id == bodyId);
	}

	/// <summary>An item prefab: kept out of the scene under a closed holder, its fields filled.</summary>
	private static GameObject Prefab(params Type[] components)
	{
		// The inactive holder keeps the prefab out of the active scene, so its components do not
		// start. The prefab itself is marked active, so copies made from it start active.
		var holder = new GameObject("Prefabs");
		holder.SetActive(false);
		var prefab = Child(holder.transform, components[0].Name, true);
		foreach (var type in components)
		{
			Fill(prefab.AddComponent(type));
		}
		return prefab;
	}

	/// <summary>The weapon list and panel for a slot, as the hangar's weapon slot button shows them.</summary>
	private static void ShowWeapons(SyncPlayer player, WeaponSlot slot)
	{
		var mech = player.CurrentMechContext;
		// For example, Left with LeftWeaponIndex 1 reads upgrade element 2, and Right with
		// RightWeaponIndex 2 reads element 5.
		int index = slot == WeaponSlot.Left ? mech.LeftWeaponIndex : mech.RightWeaponIndex;
		var args = new WeaponPanelWeaponInfoEventArgs(mech.Weapons[index], (int)mech.WeaponUpgrades[index * 2 + (int)slot], slot);
		EventDispatcher.Instance.Dispatch("weaponPanelWeaponInfo", args);
		// The same arguments go out as both the info event and the update event.
		EventDispatcher.Instance.Dispatch("weaponPanelWeaponUpdate", args);
		World.Frames(1);
	}

	private static WeaponListItem WeaponItem(WeaponContext weapon)
	{
		// Single throws unless exactly one list item refers to this weapon context.
		return UnityEngine.Object.FindObjectsOfType(typeof(WeaponListItem)).Cast<WeaponListItem>().Single(i => i.Weapon == weapon);
	}

	/// <summary>
	/// A scene object with T, its public object fields filled as the scene fills them: blank objects
	/// and widgets, closed (inactive) game components, five blank entries for empty object lists.
	/// </summary>
	private static T Build<T>(string name, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		// Kept inactive while setup and Fill run, so the component's Awake and OnEnable see the
		// filled fields.
		go.SetActive(false);
		var component = go.AddComponent<T>();
		if (setup != null)
		{
			setup(component);
		}
		Fill(component);
		go.SetActive(true);
		return component;
	}

	private static void Fill(Component component, int depth = 0)
	{
		// Only public instance fields are considered; private and static ones are left alone.
		foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var value = field.GetValue(component);
			if (field.FieldType == typeof(List<GameObject>))
			{
				// A null list is replaced and written back, then padded to five inactive children
				// named after the field, e.g. Items0 to Items4.
				var list = (List<GameObject>)value ?? new List<GameObject>();
				field.SetValue(component, list);
				while (list.Count < 5)
				{
					list.Add(Child(component, field.Name + list.Count, false));
				}
				continue;
			}
			// Skips fields already holding a live Unity object (Unity's != treats destroyed ones
			// as null) and fields whose type is not a Unity object. Other Unity types, such as a
			// Texture, match neither branch below and stay null.
			if (value is UnityEngine.Object o && o != null || !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
			{
				continue;
			}
			if (field.FieldType == typeof(GameObject))
			{
				// Each GameObject field gets an active child named after the field.
				field.SetValue(component, Child(component, field.Name, true));
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
			{
				// Component types from outside WindowManager's assembly count as widgets and go on
				// active children; the game's own components go on inactive children.
				bool widget = field.FieldType.Assembly != typeof(WindowManager).Assembly;
				var part = Child(component, field.Name, widget).AddComponent(field.FieldType);
				field.SetValue(component, part);
				// Only game components at the top level are filled in turn, with depth 1. Their
				// own component fields get fresh parts but are not filled again, which also stops
				// endless recursion through types that refer to each other.
				if (!widget && depth == 0)
				{
					Fill(part, 1);
				}
			}
		}
	}

	private static GameObject Child(Component parent, string name, bool active)
	{
		var child = new GameObject(name);
		// The child is inactive in the hierarchy whenever its parent is, whatever this flag says.
		child.SetActive(active);
		child.transform.parent = parent.transform;
		return child;
	}
}
