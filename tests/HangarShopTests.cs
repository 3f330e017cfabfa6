/*
 * Drives the Hangar's shop screens end to end in a simulated scene. Each test signs a player in
 * through World, builds only the views it needs with the Build and Prefab helpers, steps frames,
 * and triggers UI messages or dispatched events. It then checks the player's fields, what
 * World.Stored reports as saved, analytics hits, billing purchases and messages sent to the
 * service room. The areas covered are skin painting, packs and the currency panel, the daily
 * bonus, the smuggler's search, wait, found and buy steps, energy, rate-us, replenish, exploration
 * and language rewards, option tabs, and the level-up popup. Popups are built inactive and are
 * expected to open when their event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Network;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class HangarShopTests
{
	[Fact]
	public void PaintPaysSetsTheSkinSavesAndRepaintsTheRobot()
	{
		var player = World.SignIn();
		World.BuildHangar();
		var list = BuildSkinList();
		var panel = BuildSkinPanel();
		// The two frames let the list fill its grid before items are searched by name.
		World.Frames(2);
		player.HardCurrency = 15;

		var premium = list.Grid.transform.Search("oldrustyPremium").GetComponent<SkinItem>();
		// Clicking only previews the skin: the info panel opens and the robot's body texture
		// changes, but nothing is paid yet.
		premium.OnClick();
		Assert.True(panel.InfoPaint.activeSelf);
		Assert.False(panel.LoadingGroup.activeSelf);
		Assert.Equal("oldrustyPremium-body", BodyTexture(player));

		// Painting takes the premium price of 10 from the 15 held, which leaves 5; the analytics
		// hit carries the same price.
		panel.SendMessage("OnPaintClicked");
		Assert.Equal(5, player.HardCurrency);
		Assert.Equal("oldrustyPremium", player.CurrentMechContext.SkinId);
		// Stored mechs are arrays whose element 1 holds the skin id.
		Assert.Equal("oldrustyPremium", ((DatabaseArray)World.Stored(player).GetArray("Mechs")[0]).GetString(1));
		Assert.True(premium.Selection.activeSelf);
		Assert.False(list.Grid.transform.Search("oldrusty").GetComponent<SkinItem>().Selection.activeSelf);
		Assert.False(panel.InfoPaint.activeSelf);
		Assert.Contains("SendEvent|Texture|Paint Premium|oldrustyPremium|10", GoogleAnalytics.Hits);
	}

	[Fact]
	public void PaintWithoutEnoughMaterialXOffersTheStoreAndShowsTheSkinBonus()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var list = BuildSkinList();
		var panel = BuildSkinPanel();
		World.Frames(2);
		// The bonus rows stay hidden until a skin is clicked.
		Assert.False(panel.Rows[0].activeSelf);

		player.HardCurrency = 5;
		list.Grid.transform.Search("oldrustyPremium").GetComponent<SkinItem>().OnClick();
		// Both rows show 10 %, in line with the bonus of 10 that CatalogueTests finds for
		// oldrustyPremium. The first row shows the XP icon and the second the soft-currency icon.
		Assert.Equal(new[] { "10%", "10%" }, panel.RowTexts.Select(t => t.text));
		Assert.True(panel.RowXPs[0].activeSelf);
		Assert.True(panel.RowSCIcons[1].activeSelf);
		// With 5 against a price of 10, nothing is charged, the skin stays unchanged, and the
		// confirm popup opens instead.
		panel.SendMessage("OnPaintClicked");
		Assert.Equal(5, player.HardCurrency);
		Assert.Equal("oldrusty", player.CurrentMechContext.SkinId);
		Assert.True(popups.ConfirmPopup.gameObject.activeSelf);
	}

	[Fact]
	public void CurrencyPanelListsThePacksAndAHardCurrencyPackAppliesEachKind()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var packs = OpenPacks(popups);
		Assert.Equal(new[] { "starter-pack", "credits-pack", "supply-pack" }, packs.Keys);
		var pack = packs["starter-pack"];
		// The details popup lists the included items as rows.
		pack.SendMessage("OnClickDetails");

		var details = popups.PackDetailsPopup.GetComponent<PackDetailsPopup>();
		Assert.True(details.gameObject.activeSelf);
		Assert.Equal("100", details.HardPrice.text);
		// Five included items become nine rows, because the mech node is shown as a mech row, a
		// skin row and three weapon rows.
		Assert.Equal(new[] { "Currency", "Currency", "Mech", "Skin", "Weapon", "Weapon", "Weapon", "PowerUp", "Boost" }, Rows(details.Grid));

		player.HardCurrency = 120;
		details.OnBuyClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		// 120 minus the price of 100 leaves 20, so the pack's own currency adds the other 10 to
		// reach 30.
		Assert.Equal(30, player.HardCurrency);
		Assert.Equal(1000, player.SoftCurrency);
		Assert.Equal("legion-mk2", player.CurrentMechContext.Name);
		Assert.Equal("legionBasic", player.CurrentMechContext.SkinId);
		Assert.Equal(3, player.GetCountFor("pu-d1"));
		Assert.Equal(2, player.Boosts["boost-armor"]);
		Assert.Equal(30, World.Stored(player).GetInt("HardCurrency"));
		// The pack's mech is added beside the one the player started with, becomes the current
		// mech, and is saved.
		Assert.Equal(2, World.Stored(player).GetArray("Mechs").Count);
		Assert.False(details.gameObject.activeSelf);
		// After a purchase, a one-time pack shows the bought label on its button.
		Assert.Equal(StringLocalization.Instance.Get("pack-bought"), pack.BuyButtonText.text);
	}

	[Fact]
	public void MoneyPackGoesToBillingWhichLeavesItUnpaid()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var pack = OpenPacks(popups)["credits-pack"];
		Assert.Equal("$ 1.99", pack.DollarPrice.text);

		pack.OnBuyClicked();
		// A pack priced in money goes to GoogleIAB by SKU. The call itself credits no soft
		// currency.
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(new[] { "credits_pack" }, GoogleIAB.Purchases);
		Assert.Equal(0, player.SoftCurrency);
	}

	[Fact]
	public void PackWithoutEnoughMaterialXIsNotAppliedAndABoughtPackIsNotSoldTwice()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var pack = OpenPacks(popups)["starter-pack"];
		player.HardCurrency = 99;
		pack.OnBuyClicked();
		// 99 is below the price of 100, so nothing is applied, and the confirm popup stays open to
		// offer the store.
		popups.ConfirmPopup.OnConfirmClicked();
		Assert.Equal(99, player.HardCurrency);
		Assert.Single(player.Mechs);
		Assert.True(popups.ConfirmPopup.gameObject.activeSelf);

		player.HardCurrency = 200;
		popups.ConfirmPopup.OnCloseClicked();
		pack.OnBuyClicked();
		popups.ConfirmPopup.OnConfirmClicked();
		pack.OnBuyClicked();
		Assert.False(popups.ConfirmPopup.gameObject.activeSelf);
		// Only one purchase goes through: 200 − 100 + 10 = 110. The second click opens no popup.
		Assert.Equal(110, player.HardCurrency);
	}

	[Fact]
	public void AReusablePackShowsTheHardCurrencyItChargesAndIsSoldAgain()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var pack = OpenPacks(popups)["supply-pack"];
		Assert.Equal("20", pack.HardPrice.text);
		// A pack with a hard-currency price hides its dollar price.
		Assert.False(pack.DollarPrice.gameObject.activeSelf);

		player.HardCurrency = 40;
		for (int i = 0; i < 2; i++)
		{
			pack.OnBuyClicked();
			Assert.True(popups.ConfirmPopup.gameObject.activeSelf);
			popups.ConfirmPopup.OnConfirmClicked();
		}
		// Two purchases at 20 use up the 40 held. The pack can be bought again, so its button goes
		// back to the buy label.
		Assert.Equal(0, player.HardCurrency);
		Assert.Equal(1000, World.Stored(player).GetInt("SoftCurrency"));
		Assert.Equal(StringLocalization.Instance.Get("pack-buy"), pack.BuyButtonText.text);
	}

	[Fact]
	public void DailyBonusOnTheNextDayContinuesTheRunAndGrantsTheAcceptedReward()
	{
		var player = World.SignIn();
		new DailyBonus().Check();
		// A first check with no earlier visit leaves the run at 0.
		Assert.Equal(0, player.DbObject.GetInt("daysInRow"));
		// Moving the visit date to yesterday makes the next check, run when the Hangar is built,
		// continue the run.
		player.DbObject.Set("visitDate", DateTime.UtcNow.Date.AddDays(-1));
		var popups = BuildPopups();
		World.BuildHangar();
		World.Frames(2);

		var popup = popups.DailyBonusPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(1, World.Stored(player).GetInt("daysInRow"));
		var days = popup.Days.GetComponentsInChildren<DayItem>();
		Assert.Equal(7, days.Length);
		// Only the current day can be accepted. Later days show "?" in place of their value.
		Assert.True(days[0].AcceptButton.collider.enabled);
		Assert.False(days[1].AcceptButton.collider.enabled);
		Assert.Equal("105", days[0].Grid.GetComponentInChildren<SoftCurrencyDailyReward>().Value.text);
		Assert.Equal("?", days[1].Grid.GetComponentInChildren<SoftCurrencyDailyReward>().Value.text);

		// Accepting grants the 105 shown, saves it, and closes the popup.
		days[0].Accept();
		Assert.Equal(105, player.SoftCurrency);
		Assert.Equal(105, World.Stored(player).GetInt("SoftCurrency"));
		Assert.False(popup.gameObject.activeSelf);

		// The next day's popup is built anew, with no day left over from the last one.
		player.DbObject.Set("visitDate", DateTime.UtcNow.Date.AddDays(-1));
		new DailyBonus().Check();
		// The popup is rebuilt with exactly seven days, not fourteen.
		Assert.Equal(7, popup.Days.GetComponentsInChildren<DayItem>().Length);
	}

	[Theory]
	[InlineData(0, 3, 3, false)]
	[InlineData(3, 4, 0, false)]
	[InlineData(1, 7, 1, true)]
	public void DailyBonusRunGrowsOnlyDayByDay(int daysSinceVisit, int runBefore, int runAfter, bool shown)
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		new DailyBonus().Check();
		var today = DateTime.UtcNow.Date;
		player.DbObject.Set("visitDate", today.AddDays(-daysSinceVisit)).Set("daysInRow", runBefore);
		new DailyBonus().Check();
		Assert.Equal(runAfter, World.Stored(player).GetInt("daysInRow"));
		Assert.Equal(today, World.Stored(player).GetDateTime("visitDate").Date);
		Assert.Equal(shown, popups.DailyBonusPopup.gameObject.activeSelf);
	}

	[Fact]
	public void SmugglerMechSearchIsPaidFoundAfterEightHoursAndBought()
	{
		var player = World.SignIn();
		// Marking the tutorial as seen lets the first click open the default step directly.
		PlayerPrefs.SetInt("smugglerTutorial", 1);
		var smuggler = BuildSmuggler();
		var timer = Build<ShowTimerMainMenu>();
		player.HardCurrency = 150;
		smuggler.SendMessage("OnClickButton");
		Assert.True(smuggler.Default.activeSelf);

		smuggler.Default.SendMessage("SearchMechStart");
		// Starting a mech search costs 10: 150 becomes 140.
		Assert.Equal(140, player.HardCurrency);
		Assert.Equal("mechSearching", World.Stored(player).GetString("SmugglerStepId"));
		Assert.True(smuggler.StepMechSearching.activeSelf);
		World.Frames(1);
		// After one frame, the countdown shows just under eight hours.
		Assert.StartsWith("07:59:", smuggler.StepMechSearching.GetComponent<PeriodBuy>().Time.text);
		Assert.True(timer.IconSearch.activeSelf);

		// The window is closed and the purchase time moved back eight hours. The step still
		// advances to foundMech, and the main-menu timer switches to its ready icon.
		smuggler.Steps.SetActive(false);
		smuggler.StepMechSearching.SetActive(false);
		player.DateBuySmuggler = player.DateBuySmuggler.AddHours(-8);
		World.Frames(2);
		Assert.Equal("foundMech", player.SmugglerStepId);
		Assert.True(timer.IconReady.activeSelf);

		smuggler.SendMessage("OnClickButton");
		var found = smuggler.StepMechFound;
		Assert.True(found.gameObject.activeSelf);
		Assert.Equal("Cult MK1", found.Name.text);
		// Opening the crate sets the step to openedMech and saves it.
		found.BoxAnimation.SendMessage("OnPushPressed");
		Assert.Equal("openedMech", World.Stored(player).GetString("SmugglerStepId"));

		found.SendMessage("OnBuyClicked");
		// Buying the found mech costs 100 (140 to 40). The mech arrives at upgrade 5 and becomes
		// current, and the step returns to default.
		Assert.Equal(40, player.HardCurrency);
		Assert.Equal("cult-mk1", player.CurrentMechContext.Name);
		Assert.Equal(5u, player.CurrentMechContext.UpgradeLevel);
		Assert.Equal("default", World.Stored(player).GetString("SmugglerStepId"));
		Assert.Equal(2, World.Stored(player).GetArray("Mechs").Count);
	}

	[Fact]
	public void SmugglerShowsTheTutorialFirstRefusesAnUnpaidSearchAndDropsAnOldOffer()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var smuggler = BuildSmuggler();
		smuggler.SendMessage("OnClickButton");
		// Without the tutorial flag, the first open shows the tutorial and saves the flag as 1.
		Assert.True(smuggler.TutorialStep.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("smugglerTutorial"));

		smuggler.Default.SetActive(true);
		// With no hard currency, the search is refused, the confirm popup opens, and the step
		// stays default.
		smuggler.Default.SendMessage("SearchMechStart");
		Assert.True(popups.ConfirmPopup.gameObject.activeSelf);
		Assert.Equal("default", player.SmugglerStepId);

		// Left open, the search panel hands over to the found crate when the 8 hours are over.
		player.HardCurrency = 10;
		// With exactly the 10 that a search costs, the search starts.
		smuggler.Default.SendMessage("SearchMechStart");
		player.DateBuySmuggler = player.DateBuySmuggler.AddHours(-8);
		World.Frames(1);
		Assert.Equal("foundMech", World.Stored(player).GetString("SmugglerStepId"));

		// An opened offer that is 24 hours old is gone when the window opens again.
		player.SmugglerStepId = "openedMech";
		player.DateBuySmuggler = DateTime.Now.AddHours(-24);
		smuggler.SendMessage("OnClickButton");
		Assert.Equal("default", World.Stored(player).GetString("SmugglerStepId"));
	}

	[Fact]
	public void SmugglerWeaponSearchFindsTheFirstUnboughtWeaponOfACultMech()
	{
		var player = World.SignIn();
		PlayerPrefs.SetInt("smugglerTutorial", 1);
		player.Mechs.Add(ItemsConstructor<MechConstructor, MechContext>.Instance.GetContext("cult-mk1"));
		var cult = player.Mechs[1];
		// The cult mech has upgrade 5 in weapon slot 0 and 0 in the rest.
		cult.WeaponUpgrades[0] = 5;
		var smuggler = BuildSmuggler();
		var item = Build<SmugglerMechItem>();
		item.Init(cult);
		player.HardCurrency = 50;
		smuggler.SendMessage("OnClickButton");
		World.Frames(1);
		var search = smuggler.Default.GetComponentInChildren<SearchWeapon>();
		// A mech remembered from an earlier session is not picked in this one: nothing is charged.
		PlayerPrefs.SetString("SmagglerMech", cult.Name);
		search.SendMessage("SearchWeaponStart");
		// A search with a remembered mech but none picked in this session charges nothing.
		Assert.Equal(50, player.HardCurrency);

		// Picking the mech opens the search group. The weapon search then costs 20 (50 to 30).
		item.OnClick();
		Assert.True(search.SearchGroup.activeSelf);
		search.SendMessage("SearchWeaponStart");
		Assert.Equal(30, player.HardCurrency);
		Assert.Equal("weaponSearching", World.Stored(player).GetString("SmugglerStepId"));
		Assert.True(smuggler.StepWeaponSearching.activeSelf);

		player.DateBuySmuggler = player.DateBuySmuggler.AddHours(-8);
		World.Frames(1);
		var found = smuggler.StepWeaponFound;
		Assert.False(smuggler.StepWeaponSearching.activeSelf);
		// After eight hours, the weapon panel replaces the waiting panel and names the found
		// weapon.
		Assert.Equal("Cannon", found.Name.text);
		Assert.Equal("foundWeapon", World.Stored(player).GetString("SmugglerStepId"));

		found.SendMessage("OnBuyClicked");
		Assert.Equal(0, player.HardCurrency);
		// Buying costs the remaining 30. Slots 2 and 3 take upgrade 5, the level of slot 0, and
		// the other slots keep their values.
		Assert.Equal(new uint[] { 5, 0, 5, 5, 0, 0 }, cult.WeaponUpgrades);
		Assert.Equal("default", World.Stored(player).GetString("SmugglerStepId"));
	}

	[Fact]
	public void SmugglerWeaponDearerThanTheMaterialXHeldOffersTheStore()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		PlayerPrefs.SetInt("smugglerTutorial", 1);
		// Old Rusty's body costs nothing; the weapon it is offered costs more than the player holds.
		PlayerPrefs.SetString("SmagglerMech", player.CurrentMechContext.Name);
		player.SmugglerStepId = "openedWeapon";
		player.DateBuySmuggler = DateTime.Now;
		player.HardCurrency = 10;
		var smuggler = BuildSmuggler();
		smuggler.SendMessage("OnClickButton");

		smuggler.StepWeaponFound.SendMessage("OnBuyClicked");
		// The 10 held is kept and the confirm popup offers the store.
		Assert.Equal(10, player.HardCurrency);
		Assert.True(popups.ConfirmPopup.gameObject.activeSelf);
	}

	[Fact]
	public void EnergyComesFromTheServerRegeneratesAndIsBoughtQuickly()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var energy = Build<RequestEnergy>();
		var label = World.Add<UILabel>("EnergyLabel");
		label.gameObject.AddComponent<EnergyLabelView>();
		var bar = BuildEnergyBar(energy);
		World.Frames(1);
		var room = World.ServiceRoom;
		// After one frame, RequestEnergy has asked the service room for the energy.
		Assert.Contains(room.Sent, m => m.Type == "pl_energy_used");

		// The reply carries an energy of 3, then 2 and false; the label shows 3 and the bar 3/10.
		room.Receive(Message.Create("pl_energy_used", 3, 2f, false));
		Assert.Equal(3, player.Energy);
		Assert.Equal("3", label.text);
		Assert.Equal(0.3f, bar.GetComponent<UISliderNG>().sliderValue, 3);

		int asks = room.Sent.Count(m => m.Type == "pl_energy_used");
		// Three frames at 1.5 pass the 2 given in the reply. Energy rises to 4, the timer restarts
		// at 08:00, and exactly one more request is sent.
		World.Frames(3, 1.5f);
		Assert.Equal(4, energy.Energy);
		Assert.Equal("4", label.text);
		Assert.Equal("08:00", bar.Text.text);
		Assert.Equal(asks + 1, room.Sent.Count(m => m.Type == "pl_energy_used"));

		player.HardCurrency = 10;
		World.Add<EnergyClick>("EnergyButton").SendMessage("OnClick");
		Assert.True(popups.QuickEnergyPopup.activeSelf);
		popups.QuickEnergyPopup.SendMessage("OnBuy");
		// Quick energy costs 6 (10 to 4) and sends energyAddMessage with 10 as its first value.
		Assert.Equal(4, player.HardCurrency);
		Assert.Equal(10, room.Sent.Last(m => m.Type == "energyAddMessage").GetInt(0));
		Assert.Equal(4, World.Stored(player).GetInt("HardCurrency"));
		Assert.False(popups.QuickEnergyPopup.activeSelf);
	}

	[Fact]
	public void EnergyAboveTheCapStopsTheTimerAndQuickEnergyWithoutMaterialXGoesToTheStore()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		var energy = Build<RequestEnergy>();
		var bar = BuildEnergyBar(energy);
		World.Frames(1);
		World.ServiceRoom.Receive(Message.Create("pl_energy_used", 14, 0f, false));
		World.Frames(2, 1f);
		// 14 is kept as received, and the counter shows it. The timer icon is hidden and the
		// slider stays full at 1.
		Assert.Equal(14, energy.Energy);
		Assert.Equal("14", bar.Counter.text);
		Assert.False(bar.TimerIcon.activeSelf);
		Assert.Equal(1f, bar.GetComponent<UISliderNG>().sliderValue);

		string panel = null;
		EventDispatcher.Instance.AddEventHandler("switchPanel", a => panel = ((SwitchPanelEventArgs)a).PanelName);
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.QuickEnergyPopup));
		player.HardCurrency = 5;
		// With 5 held, quick energy charges nothing and sends nothing. It closes and switches to
		// CurrencyPanel.
		popups.QuickEnergyPopup.SendMessage("OnBuy");
		Assert.Equal("CurrencyPanel", panel);
		Assert.Equal(5, player.HardCurrency);
		Assert.DoesNotContain(World.ServiceRoom.Sent, m => m.Type == "energyAddMessage");
		Assert.False(popups.QuickEnergyPopup.activeSelf);
	}

	[Fact]
	public void RateUsRewardsTheMarkAndOptionsAreReadBack()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		var rate = popups.RateUsPopup.GetComponent<RateUsPopup>();
		// The rate button stays disabled until a star is chosen.
		Assert.False(rate.RateButton.collider.enabled);
		rate.SendMessage("Star5");
		rate.Rate();
		// Five stars give 20 hard currency, saved, and the good-mark screen.
		Assert.Equal(20, player.HardCurrency);
		Assert.Equal(20, World.Stored(player).GetInt("HardCurrency"));
		Assert.True(rate.GoodMarkScreen.activeSelf);
		rate.VisitMarket();
		Assert.False(rate.gameObject.activeSelf);

		var options = Build<OptionsPanel>();
		options.OnInvertXCheckBoxHandler(true);
		options.OnInvertYCheckBoxHandler(false);
		var range = Build<ShootingRange>();
		World.Frames(1);
		// A ShootingRange built later reads the inversion choices back after one frame.
		// InputFilter.Initialize turns an inverted X into −1.
		Assert.True(range.InverXAxis.isChecked);
		Assert.False(range.InverYAxis.isChecked);
		InputFilter.Initialize();
		Assert.Equal(-1f, InputFilter.InvertCoefficentX);
	}

	[Fact]
	public void RateUsGivesCreditsForALowMarkAndIsNotShownAgain()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		var rate = popups.RateUsPopup.GetComponent<RateUsPopup>();
		rate.SendMessage("Star3");
		rate.Rate();
		// Three stars give 300 soft currency and no hard currency.
		Assert.Equal(300, player.SoftCurrency);
		Assert.Equal(0, player.HardCurrency);
		Assert.True(rate.BadMarkScreen.activeSelf);

		rate.Later();
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.RateUsPopup));
		// After Later, the popup does not open again.
		Assert.False(rate.gameObject.activeSelf);
	}

	[Fact]
	public void ReplenishExplorationAndLanguageRewardsAndChoices()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		player.RestorePressedCount = 7;
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.ReplenishPopup));
		// The replenish popup shows the count of 7 and grants it, then saves that it is done.
		Assert.Equal("7", popups.ReplenishPopup.GetComponent<ReplenishPopup>().Value.text);
		Assert.Equal(7, player.HardCurrency);
		Assert.True(World.Stored(player).GetBool("ReplenishHardCurrencyDone"));

		foreach (var name in new[] { "tutorialArmor", "tutorialPowerUp", "tutorialWeapon" })
			PlayerPrefs.SetInt(name, 1);
		// With the other three tutorials marked, exploring the paint tutorial shows its target and
		// grants 20 (7 to 27).
		var explored = Build<RewardForExploring>(r => r.thisTutorialName = "tutorialPaint");
		Assert.True(explored.Target.activeSelf);
		Assert.Equal(27, player.HardCurrency);
		explored.gameObject.SetActive(false);
		explored.gameObject.SetActive(true);
		// Re-enabling the object grants nothing more, because the reward is saved as received.
		Assert.Equal(27, World.Stored(player).GetInt("HardCurrency"));
		Assert.True(World.Stored(player).GetBool("ReceivedHangarExploreReward"));

		var language = Build<LanguageChangePopup>();
		language.name = StringLocalization.Instance.currentLanguage;
		// Choosing the current language only closes the popup. Choosing another one switches to it
		// and reloads the Hangar.
		language.ChooseLanguage();
		Assert.False(language._languageChangePopup.activeSelf);
		language.name = "Russian";
		language.ChooseLanguage();
		Assert.Equal("Russian", StringLocalization.Instance.currentLanguage);
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void OptionTabsStoreTheirValuesAndReadThemBack()
	{
		World.SignIn();
		// The volume sliders' first call sets their initial value; the sources start at the stored volumes.
		var options = Build<OptionsPanel>();
		// The first pass sets the sliders' initial values. The second stores 0.5 for sound and
		// 0.25 for music, which the sources pick up.
		foreach (var volume in new[] { 1f, 0.5f })
		{
			options.SendMessage("OnSoundSliderChange", volume);
			options.SendMessage("OnMusicSliderChange", volume / 2);
		}
		var sfx = World.Add<AudioSource>("Sfx");
		sfx.gameObject.AddComponent<SoundCheckSettings>();
		World.Add<NGUISoundCheckSettings>("UISound");
		var music = World.Add<AudioSource>("Music");
		music.gameObject.AddComponent<StopBackgroundMusic>();
		var soundTab = Build<SoundTabOptions>();
		World.Frames(1);
		Assert.Equal((0.5f, 0.5f, 0.25f), (sfx.volume, NGUITools.soundVolume, music.volume));
		Assert.True(soundTab.SoundCheckbox.isChecked);
		soundTab.SendMessage("OnSoundCheckbox", false);
		soundTab.SendMessage("OnMusicCheckbox", false);
		// Unchecking sound and music sets the effects, the NGUI sound and the music to 0.
		Assert.Equal((0f, 0f, 0f), (sfx.volume, NGUITools.soundVolume, music.volume));

		var notifications = Build<NotificationsTabOptions>();
		notifications.OnEnergyCheckbox(false);
		notifications.OnTournamentsCheckbox(false);
		var range = Build<ShootingRange>();
		World.Frames(1);
		range.Sensitivity.sliderValue = 1f;
		range.OnSliderChange();

		// The tabs are destroyed and rebuilt, so the values checked below come from storage.
		foreach (var tab in new MonoBehaviour[] { soundTab, notifications, range })
			UnityEngine.Object.Destroy(tab.gameObject);
		World.Frames(1);
		soundTab = Build<SoundTabOptions>();
		notifications = Build<NotificationsTabOptions>();
		range = Build<ShootingRange>();
		World.Frames(1);
		Assert.False(soundTab.SoundCheckbox.isChecked || soundTab.MusicCheckbox.isChecked);
		Assert.False(notifications.EnergyCheckbox.isChecked || notifications.TournamentCheckbox.isChecked);
		// Sales was never unchecked, so it reads back as on.
		Assert.True(notifications.SalesCheckbox.isChecked);
		Assert.Equal(1f, range.Sensitivity.sliderValue);
		InputFilter.Initialize();
		// A sensitivity slider of 1 gives 300 horizontally and 120 vertically.
		Assert.Equal(300f, InputFilter.HorizontalSensitivity);
		Assert.Equal(120f, InputFilter.VerticalSensitivity);
	}

	[Fact]
	public void LevelUpGrantsTheRewardsListsTheNewItemsAndMarksThemUnread()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		player.Level = 6;
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.LevelUpPopup));

		var popup = popups.LevelUpPopup;
		Assert.True(popup.gameObject.activeSelf);
		var rewards = popup.RewardList.GetComponentsInChildren<LevelUpReward>();
		// Level 6 gives two rewards: 1 hard currency and the soft currency shown in the second
		// row.
		Assert.Equal(2, rewards.Length);
		Assert.Equal("1", rewards[0].Value.text);
		Assert.Equal(1, player.HardCurrency);
		Assert.Equal(rewards[1].Value.text, player.SoftCurrency.ToString());
		Assert.True(player.SoftCurrency > 0);
		// legion-mk2, whose gear level is 6 in the catalogue, is the single new mech listed. It is
		// marked unread in memory and in storage.
		var row = popup.NewItemsList.GetComponentsInChildren<NewItemLevelUpPrefab>().Single();
		Assert.Equal(LevelUpItemType.NewMech, row.Type);
		Assert.Equal("icon-legion", row.Preview.spriteName);
		Assert.True(player.MechsUnread.Single(u => u.Mechid == "legion-mk2").NewMech);
		Assert.Equal(6u, World.Stored(player).GetUInt("LastLevelUpPopupLevel"));
		Assert.True(World.Stored(player).GetObject("Unread-legion-mk2").GetBool("NewMech"));
	}

	[Fact]
	public void LevelUpToLevelTwoMarksTheArmourAndWeaponUpgradesUnlessUnlockedEarly()
	{
		var player = World.SignIn();
		var popups = BuildPopups();
		player.Level = 2;
		player.UnlockedItems.Add("mech1-Cannon-3");
		EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.LevelUpPopup));

		var popup = popups.LevelUpPopup;
		// Level 2 gives 20 hard currency and no soft currency.
		Assert.Equal("20", popup.RewardList.GetComponentInChildren<LevelUpReward>().Value.text);
		Assert.Equal(20, player.HardCurrency);
		Assert.Equal(0, player.SoftCurrency);
		var rows = popup.NewItemsList.GetComponentsInChildren<NewItemLevelUpPrefab>();
		// One mech-upgrade row and three weapon-upgrade rows are listed.
		Assert.Equal(new[] { LevelUpItemType.MechUpgrade, LevelUpItemType.WeaponUpgrade, LevelUpItemType.WeaponUpgrade, LevelUpItemType.WeaponUpgrade }, rows.Select(r => r.Type));
		Assert.Equal("Upgrade 2", rows[0].Description.text);
		var unread = player.MechsUnread.Single(u => u.Mechid == "mech1");
		Assert.True(unread.NewArmorUpgrade);
		// Every weapon-upgrade flag is set except index 3, the one for "mech1-Cannon-3", which was
		// unlocked early. That early unlock is then cleared, and its stored flag stays false.
		Assert.Equal(new[] { true, true, true, false, true, true }, unread.WeaponsUpgrades);
		Assert.Empty(player.UnlockedItems);
		Assert.False(World.Stored(player).GetObject("Unread-mech1").GetBool("WeaponUpgrade3"));
	}

	private static string BodyTexture(SyncPlayer player)
	{
		// The robot's head locator holds the renderer whose texture names the painted skin.
		return player.PlayerRobot.transform.Search("HeadLocator").GetComponentInChildren<MeshRenderer>().material.mainTexture.name;
	}

	private static SkinListView BuildSkinList()
	{
		var prefab = Prefab<SkinItem>("SkinItem");
		// The item prefab is handed to the list before it activates.
		return Build<SkinListView>(v => v.Prefab = prefab.gameObject);
	}

	private static SkinPanelView BuildSkinPanel()
	{
		return Build<SkinPanelView>(v =>
		{
			// Each of the two bonus rows gets its own SC icon, XP icon and text label.
			v.Rows = new[] { World.Child(v.gameObject, "Row0"), World.Child(v.gameObject, "Row1") };
			v.RowSCIcons = new[] { World.Child(v.Rows[0], "SC"), World.Child(v.Rows[1], "SC") };
			v.RowXPs = new[] { World.Child(v.Rows[0], "XP"), World.Child(v.Rows[1], "XP") };
			v.RowTexts = v.Rows.Select(r => World.Child(r, "Text").AddComponent<UIAnchor>().gameObject.AddComponent<UILabel>()).ToArray();
		});
	}

	private static string[] Rows(UIGrid grid)
	{
		// Each row is named by its only behaviour's type, with "IncludedItem" removed; Single
		// throws if a row has more than one behaviour.
		return grid.transform.Cast<Transform>().Select(t => t.GetComponents<MonoBehaviour>().Single().GetType().Name.Replace("IncludedItem", "")).ToArray();
	}

	/// <summary>
	/// The not-enough-Material-X popup opens the currency panel: the pack list with its row prefab, shown
	/// by the Hangar's panel manager. Its rows by pack id.
	/// </summary>
	private static Dictionary<string, PackItem> OpenPacks(PopupTrigger popups)
	{
		// The pack list is built inactive under the name CurrencyPanel, which is the panel name
		// the store switch uses.
		var list = Build<PackListView>(v => { v.name = "CurrencyPanel"; v.Prefab = Prefab<PackItem>("PackItem").gameObject; }, false);
		Build<PanelManager>(m =>
		{
			// The manager knows the panel it starts on and the pack list, so it can switch from
			// one to the other.
			m.Panels.AddRange(new[] { m._currentPanel, list.gameObject });
			m.gameObject.AddComponent<PanelManagerEventListener>();
		});
		// Confirming the store offer switches panels. One frame later, the list has filled its
		// grid with one row per pack.
		EventDispatcher.Instance.Dispatch("notEnoughMaterialX", new GoToStoreEventArgs(null));
		popups.ConfirmPopup.OnConfirmClicked();
		World.Frames(1);
		return list.Grid.GetComponentsInChildren<PackItem>().ToDictionary(p => p.name);
	}

	/// <summary>The Hangar's PopupTrigger with its popups, built inactive as the scene holds them.</summary>
	private static PopupTrigger BuildPopups()
	{
		// The day prefab has its own panel and a prefab for each kind of daily reward.
		var dayItem = Prefab<DayItem>("DayItem", d =>
		{
			d.gameObject.AddComponent<UIPanelNG>();
			d.PowerUpDailyReward = Prefab<PowerUpDailyReward>("PowerUp");
			d.HardCurrencyDailyReward = Prefab<HardCurrencyDailyReward>("HardCurrency");
			d.SoftCurrencyDailyReward = Prefab<SoftCurrencyDailyReward>("SoftCurrency");
		});
		var newItem = Prefab<NewItemLevelUpPrefab>("NewItem", n => n.WeaponPreviewAtlas = new UIAtlas[4]);
		return Build<PopupTrigger>(t =>
		{
			t.ConfirmPopup = Build<ConfirmPopup>(null, false);
			t.DailyBonusPopup = Build<DailyBonusPopup>(d => d.DayItem = dayItem.gameObject, false);
			// The scroll of the daily popup gets a panel component of its own.
			t.DailyBonusPopup.Scroll.gameObject.AddComponent<UIPanelNG>();
			t.LevelUpPopup = Build<LevelUpPopup>(l =>
			{
				l.NewItemPrefab = newItem.gameObject;
				l.SoftCurrencyRewardPrefab = Prefab<LevelUpReward>("SoftCurrency");
				l.HardCurrencyRewardPrefab = Prefab<LevelUpReward>("HardCurrency");
			}, false);
			t.QuickEnergyPopup = Build<QuickEnergyPopup>(null, false).gameObject;
			t.RateUsPopup = Build<RateUsPopup>(r => r.Stars = Enumerable.Range(0, 5).Select(i => World.Child(r.gameObject, "Star").AddComponent<UISprite>()).ToList(), false).gameObject;
			t.ReplenishPopup = Build<ReplenishPopup>(null, false).gameObject;
			t.PackDetailsPopup = Build<PackDetailsPopup>(p =>
			{
				p.MechItemPrefab = Prefab<MechIncludedItem>("Mech").gameObject;
				p.WeaponItemPrefab = Prefab<WeaponIncludedItem>("Weapon").gameObject;
				p.SkinItemPrefab = Prefab<SkinIncludedItem>("Skin").gameObject;
				p.PowerUpItemPrefab = Prefab<PowerUpIncludedItem>("PowerUp").gameObject;
				p.BoostItemPrefab = Prefab<BoostIncludedItem>("Boost").gameObject;
				p.CurrencyItemPrefab = Prefab<CurrencyIncludedItem>("Currency").gameObject;
			}, false).gameObject;
			// Build filled these popup fields with blank child objects, and they are switched off
			// to start hidden like the rest.
			foreach (var popup in new[] { t.InviteFriendsPopup, t.ConnectionFailedPopup, t.EmptySlotPopup, t.LanguageChangePopup })
				popup.SetActive(false);
		});
	}

	/// <summary>The smuggler window: its handler and the step panels, each panel leading to the next.</summary>
	private static SmugglerHundler BuildSmuggler()
	{
		var mechFound = Build<FoundNewMech>(f => f.BoxAnimation = Build<BoxAnimation>(), false);
		var weaponFound = Build<FoundNewWeapon>(f => { f.BoxAnimation = Build<BoxAnimation>(); f.WeaponPreviewAtlas = new UIAtlas[4]; }, false);
		var mechWait = Build<PeriodBuy>(p => p.NextStep = mechFound.gameObject, false);
		var weaponWait = Build<PeriodBuyWeapon>(p => p.NextStep = weaponFound.gameObject, false);
		var mechSearch = Build<SearchMechs>(s => s.NextStep = mechWait.gameObject, false);
		// The weapon search is built active and placed under the mech search, so it shows with the
		// default step and can be found through Default.
		var weaponSearch = Build<SearchWeapon>(s => { s.NextStep = weaponWait.gameObject; s.transform.parent = mechSearch.transform; });
		mechWait.CurrentStep = mechWait.gameObject;
		weaponWait.CurrentStep = weaponWait.gameObject;
		// Both searches hide the default step object when they move on to their waiting step.
		mechSearch.CurrentStep = weaponSearch.CurrentStep = mechSearch.gameObject;
		return Build<SmugglerHundler>(h =>
		{
			h.Default = mechSearch.gameObject;
			h.StepMechSearching = mechWait.gameObject;
			h.StepWeaponSearching = weaponWait.gameObject;
			h.StepMechFound = mechFound;
			h.StepWeaponFound = weaponFound;
			// Steps and the tutorial start hidden, so opening the window decides what shows.
			h.Steps.SetActive(false);
			h.TutorialStep.SetActive(false);
		});
	}

	private static EnergyProgressBarView BuildEnergyBar(RequestEnergy energy)
	{
		return Build<EnergyProgressBarView>(b =>
		{
			b.gameObject.AddComponent<UISliderNG>();
			b.EnergyRequest = energy;
			// Ten segments; at energy 3 the bar reads 0.3.
			b.ProgressBar = Enumerable.Range(0, 10).Select(i => World.Child(b.gameObject, "Segment").AddComponent<UISprite>().gameObject).ToList();
		});
	}

	/// <summary>A prefab: built as Build does, but kept under an inactive holder so that only its copies run.</summary>
	private static T Prefab<T>(string name, Action<T> setup = null) where T : MonoBehaviour
	{
		var holder = new GameObject("Prefabs");
		// The holder stays inactive, so the prefab never runs itself. Its own active flag is set
		// so that copies made from it come out active.
		holder.SetActive(false);
		var prefab = Build<T>(setup, false);
		prefab.name = name;
		prefab.transform.parent = holder.transform;
		prefab.gameObject.SetActive(true);
		return prefab;
	}

	/// <summary>
	/// A behaviour on an object built inactive, its object, transform and widget fields filled with blank children
	/// (objects with a collider, as buttons have), then activated unless it waits inactive as a popup.
	/// </summary>
	private static T Build<T>(Action<T> setup = null, bool active = true) where T : MonoBehaviour
	{
		var owner = new GameObject(typeof(T).Name);
		owner.SetActive(false);
		var behaviour = owner.AddComponent<T>();
		// Only public fields that are still null are filled, and setup runs afterwards, so it can
		// overwrite them or use the blank children.
		foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(behaviour) == null))
		{
			if (field.FieldType == typeof(GameObject))
				field.SetValue(behaviour, World.Child(owner, field.Name).AddComponent<BoxCollider>().gameObject);
			else if (field.FieldType == typeof(Transform))
				field.SetValue(behaviour, World.Child(owner, field.Name).transform);
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.Assembly != typeof(T).Assembly)
				field.SetValue(behaviour, World.Child(owner, field.Name).AddComponent(field.FieldType));
		}
		if (setup != null)
			setup(behaviour);
		// Activating only after setup means the behaviour starts with all its fields set.
		owner.SetActive(active);
		return behaviour;
	}
}
