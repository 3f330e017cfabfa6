/*
 * Checks the item catalogue and the economy formulas against the game data files, each test first
 * calling World.Reset. The catalogue test initialises the bonus and boost constructors, then the
 * mech, currency, power-up and pack ones, and reads entries by id, name, corporation and skin. The
 * remaining tests cover cost tables by tier and upgrade, lookups of unknown keys, that mech
 * contexts handed out are copies, and the weighted choice of bot mechs under a fixed random seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CatalogueTests
{
	[Fact]
	public void CatalogueIsBuiltFromTheGameDataFiles()
	{
		World.Reset();
		// Bonuses and boosts are not kept in locals; they are read back later through the static
		// ItemsConstructor<,>.Instance of their type pair.
		ItemsConstructor<BonusConstructor, BonusContext>.Init();
		ItemsConstructor<BoostConstructor, BoostContext>.Init();
		var mechs = ItemsConstructor<MechConstructor, MechContext>.Init();
		var currency = ItemsConstructor<CurrencyConstructor, CurrencyContext>.Init();
		var powerUps = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Init();
		var packs = ItemsConstructor<PackConstructor, PackContext>.Init();

		var mech = mechs.GetContext("mech1");
		Assert.Equal("mech1", mech.Name);
		Assert.Equal("old-rusty", mech.Body.Id);
		Assert.Equal(MechCorporation.OldRusty, mech.Body.Corporation);
		Assert.Equal("oldrusty", mech.SkinId);
		// The skins keep their stored order: the plain id first, then its Premium variant.
		Assert.Equal(new[] { "oldrusty", "oldrustyPremium" }, mech.Body.Skins.Select(s => s.Id));
		Assert.Equal(new[] { "machine-gun", "cannon", "rocket-launcher" }, mech.Weapons.Select(w => w.Id));
		// The enum is cast so that it can be compared with the numeric Type field.
		Assert.Equal((uint)WeaponType.Cannon, mech.Weapons[1].Type);
		Assert.Equal(20f, mech.Weapons[0].HeatPerSecond);
		Assert.Contains(mech.Weapons[2].Skins, s => s.Id == "black");
		Assert.Equal(6u, mechs.GetContextByName("legion-mk2").Body.GearLevel);

		var strike = powerUps.GetContextByName("Artillery Strike");
		Assert.Equal("pu-d1", strike.Id);
		Assert.Equal(PowerUpType.Damage, strike.Type);
		Assert.Equal("OF", strike.ModType);
		Assert.Equal(100, strike.Damage);
		// The distinct types are sorted with ordinal comparison, so the expected order does not
		// depend on the culture.
		Assert.Equal(new[] { "blind", "damage", "inversion", "repair", "shield", "weaponBlock" },
			powerUps.GetContexts().Values.Select(p => p.Type).Distinct().OrderBy(t => t, StringComparer.Ordinal));

		Assert.Equal("armorSupport", ItemsConstructor<BoostConstructor, BoostContext>.Instance.GetContext("boost-armor").Type);
		// Each currency kind is expected to have exactly one entry; Single throws on zero entries
		// as well as on several.
		Assert.Equal(10, currency.GetEnergyContexts().Single().Value.Value);
		Assert.Equal("credits-1000", currency.GetCreditsContexts().Single().Key);
		Assert.Equal("material_x_50", currency.GetMaterialContexts().Single().Value.SKU);

		var bonuses = ItemsConstructor<BonusConstructor, BonusContext>.Instance;
		Assert.Equal("bonus-legion", bonuses.GetContextByCorporation(MechCorporation.Legion).Id);
		Assert.Equal("bonus-old-rusty", bonuses.GetContextByCorporation(MechCorporation.OldRusty).Id);
		// The skin bonus is looked up by corporation plus skin id. UnknownIdsAreNotFound shows
		// that legionBasic has no such bonus.
		Assert.Equal(10, bonuses.GetContextBySkin(MechCorporation.OldRusty, "oldrustyPremium").Experience);

		var starter = packs.GetPackContexts()["starter-pack"];
		Assert.Equal("100", starter.HardCurrencyPrice);
		// Included items keep their node order, so index 2 is the mech node, which carries the
		// paint, and index 3 is the power-up node, which carries the count.
		Assert.Equal(new[] { "hc", "sc", "mech", "powerup", "boost" }, starter.IncludedItems.Select(i => i.NodeName));
		Assert.Equal("legionBasic", starter.IncludedItems[2].Paint);
		Assert.Equal(3, starter.IncludedItems[3].Count);
		Assert.Equal("credits_pack", packs.GetContext("credits-pack").Sku);

		// Tips come from a TipConstructor built directly, not from the shared ItemsConstructor
		// instances.
		Assert.Equal("tip1-description", new TipConstructor().TipContextByName("tip1").Description);
	}

	[Fact]
	public void EconomyValuesOnGivenLevelsAndTiers()
	{
		World.Reset();
		var economics = GameEconomics.Instance;
		Assert.Equal(1600, economics.ArmorPoints(10));
		// Fractional results are compared to three decimal places.
		Assert.Equal(13.1f, economics.WinsToLevelUp(10), 3);
		Assert.Equal(3200f, economics.XpToLevelUp(10));
		// Level 5 gives no reward and level 6 gives 10000, so rewards are paid only on some
		// levels.
		Assert.Equal(0f, economics.LevelReward(5));
		Assert.Equal(10000f, economics.LevelReward(6));
		Assert.Equal(5.185f, economics.DamagePerShot(WeaponType.MachineGun, 0), 3);
		Assert.Equal(160f, economics.DamagePerShot(WeaponType.Cannon, 10));
		Assert.Equal(200f, economics.DamagePerShot(WeaponType.RocketLauncher, 10));

		// As the catalogue's contexts use them: legion-mk2 has gear level 6.
		var mech = ItemsConstructor<MechConstructor, MechContext>.Init().GetContext("legion-mk2");
		mech.UpgradeLevel = 2;
		mech.LeftWeaponIndex = 1;
		mech.WeaponUpgrades[2] = 10;
		// The armour comes from the mech's gear level of 6 together with its upgrade level of 2;
		// 1464 is the value expected for that pair.
		Assert.Equal(1464, mech.GetArmor());
		// The expected 160 equals DamagePerShot(Cannon, 10) above. This ties left weapon index 1
		// to the upgrade written into WeaponUpgrades[2].
		Assert.Equal(160f, mech.GetLeftWeaponDamage());
	}

	[Theory]
	[InlineData(0, 0, 0, 0)]
	[InlineData(0, 1, 130, 60)]
	[InlineData(0, 2, 190, 140)]
	[InlineData(1, 0, 10500, 0)]
	[InlineData(1, 1, 400, 300)]
	[InlineData(5, 2, 31000, 23000)]
	public void MechAndWeaponCostByTierAndUpgrade(int tier, int upgrade, int mechCost, int weaponCost)
	{
		World.Reset();
		Assert.Equal(mechCost, GameEconomics.Instance.MechCost(tier, upgrade));
		Assert.Equal(weaponCost, GameEconomics.Instance.WeaponCost(tier, upgrade));
	}

	[Fact]
	public void UnknownIdsAreNotFound()
	{
		World.Reset();
		var mechs = ItemsConstructor<MechConstructor, MechContext>.Init();
		// The lookups differ on a missing key: GetContext throws, GetContextByName returns null,
		// and GetContexts by corporation returns an empty set.
		Assert.Throws<KeyNotFoundException>(() => mechs.GetContext("mech99"));
		Assert.Null(mechs.GetContextByName("mech99"));
		Assert.Empty(mechs.GetContexts("corporation99"));
		var bonuses = ItemsConstructor<BonusConstructor, BonusContext>.Init();
		Assert.Null(bonuses.GetContextByCorporation("corporation99"));
		Assert.Null(bonuses.GetContextBySkin(MechCorporation.Legion, "legionBasic"));
		// The mech data file is parsed, and an id that the file does not hold makes
		// CreateItemContext throw.
		Assert.Throws<KeyNotFoundException>(() => new GameDataParser().Parse(ItemsConstructor<MechConstructor, MechContext>.GameDataFileName).CreateItemContext("pu-x9"));
	}

	[Fact]
	public void MechConstructorHandsOutCopies()
	{
		World.Reset();
		var mechs = ItemsConstructor<MechConstructor, MechContext>.Init();
		// Changes made to contexts from GetContexts(corporation) and from GetContext must not
		// reach the set returned by GetContexts() with no argument.
		var cult = mechs.GetContexts(MechCorporation.Cult);
		Assert.Equal(new[] { "cult-mk1" }, cult.Keys);
		cult["cult-mk1"].SkinId = "black";
		cult["cult-mk1"].UpgradeLevel = 3;
		var got = mechs.GetContext("cult-mk1");
		got.WeaponUpgrades[0] = 4;

		var stored = mechs.GetContexts()["cult-mk1"];
		// The stored cult-mk1 still has the data file's skin and zero upgrades.
		Assert.Equal("cultBasic", stored.SkinId);
		Assert.Equal(0u, stored.UpgradeLevel);
		Assert.Equal(0u, stored.WeaponUpgrades[0]);
	}

	[Fact]
	public void BotMechIsChosenByWeight()
	{
		World.Reset();
		var mechs = ItemsConstructor<MechConstructor, MechContext>.Init();
		// The seed makes the 1000 draws repeatable. The ranges still leave slack around each
		// expected share.
		UnityEngine.Random.seed = 7;
		// The arguments are the player's upgrade (2) and tier (0).
		var bots = Enumerable.Range(0, 1000).Select(i => mechs.GenerateBotMechContext(2, 0)).ToList();

		// Upgrade 2: Common (first tier-0 common, mech1) 20 %, Premium (techno-mk1) 80 %; never Unique.
		Assert.Equal(new[] { "mech1", "techno-mk1" }, bots.Select(b => b.Name).Distinct().OrderBy(n => n));
		// 20 % of 1000 is 200, and 150–250 brackets it.
		Assert.InRange(bots.Count(b => b.Name == "mech1"), 150, 250);
		// The player's upgrade weighs 16 of 20, one step 3, two steps 1, always inside the tier.
		Assert.InRange(bots.Count(b => b.UpgradeLevel == 2), 750, 850);
		// Two steps either side of upgrade 2 gives the range 0 to 4.
		Assert.All(bots, b => Assert.InRange(b.UpgradeLevel, 0u, 4u));
		// Weapons weigh 2, 4, 7; a hard-currency skin five times in six; weapon upgrades 90 % equal.
		Assert.InRange(bots.Count(b => b.LeftWeaponIndex == 2), 490, 590);
		var rusty = bots.Where(b => b.Name == "mech1").ToList();
		// Both sides are scaled by 6, so the premium share must fall between four sixths and all
		// of the old-rusty bots; five sixths sits inside that.
		Assert.InRange(rusty.Count(b => b.SkinId == "oldrustyPremium") * 6, rusty.Count * 4, rusty.Count * 6);
		// With six upgrade slots per bot there are 6000 values; 90 % of them is 5400, the middle
		// of 5100–5700.
		Assert.InRange(bots.SelectMany(b => b.WeaponUpgrades).Count(u => u == 2), 5100, 5700);

		// A low-upgraded tier-1 player may meet a tier-0 bot (techno-mk1 only that way), within two steps of it;
		// with no tier-1 premium mech the bot falls back to the player's own.
		World.SignIn();
		// Upgrade 0 in tier 1: only the bots that came out as techno-mk1 are kept.
		var lower = Enumerable.Range(0, 300).Select(i => mechs.GenerateBotMechContext(0, 1)).Where(b => b.Name == "techno-mk1").ToList();
		Assert.NotEmpty(lower);
		// When the bot falls back to tier 0, its upgrade is expected to be 4 or 5.
		Assert.All(lower, b => Assert.InRange(b.UpgradeLevel, 4u, 5u));
	}
}
