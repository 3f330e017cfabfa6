/*
 * Loads mech definitions from an XML text asset and serves copies or randomized variants of them.
 * The constructor resolves each mech's body and weapons by Id through an ItemsFactory and stores
 * the mech in Items under its element name. GenerateMechContext and GenerateBotMechContext draw
 * from Items. The bot path chooses type, tier, upgrade, chassis, weapons and skin in that order,
 * and GetRandomIndexFromWeights sits behind each weighted draw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// This class constructs MechContext from xml file
/// </summary>
public class MechConstructor : ItemsConstructor<MechConstructor, MechContext>
{
    public const string MechsFilePath = "GameData/Mechs.txt";

    public MechConstructor ()
    {
        XmlDocument doc = new XmlDocument ();
        doc.XmlResolver = null;
        TextAsset asset = AssetBundleManager.LoadAsset<TextAsset>(MechsFilePath);
        doc.LoadXml (asset.text);

        GameDataParser parser = new GameDataParser ();
        ItemsFactory itemsFactory = parser.Parse (GameDataFileName);

        // Walks the children of the document's first node, so that node must be the mech list;
        // each child's element name becomes its key.
        foreach (XmlNode mechDataNode in doc.FirstChild.ChildNodes) 
		{
            List<WeaponContext> weapons = new List<WeaponContext>();
            foreach (XmlNode weaponDataNode in mechDataNode.ChildNodes)
            {
                WeaponContext weapon = itemsFactory.CreateItemContext(weaponDataNode.Attributes["Id"].Value) as WeaponContext;
                weapons.Add(weapon);
            }

			MechContext mech = new MechContext( itemsFactory.CreateItemContext(mechDataNode.Attributes["Id"].Value) as BodyContext, weapons);
			mech.Name = mechDataNode.Name;
            if (mech.Body.Skins.Count > 0)
            {
                mech.SkinId = mech.Body.Skins[0].Id;
            }

            Items.Add(mechDataNode.Name, mech );
		}
	}

	/// <summary>
	/// Draws a random mech with the same body tier as Items[key], the key's own mech included. It
	/// returns a new context on that mech's body and weapon list, with random weapon indexes, an
	/// upgrade of 0 to 4, six weapon upgrades of 0 to 5 and a random skin.
	/// </summary>
	public MechContext GenerateMechContext(string key)
	{
		MechContext original = new MechContext( Items[key] );

		int originalTier = (int)original.Body.Tier;

		List<MechContext> mechesWithSameTier = new List<MechContext>();
		foreach( KeyValuePair<string, MechContext> mech in Items)
		{
			int tier = (int)mech.Value.Body.Tier;
			if (tier == originalTier)
			{
				mechesWithSameTier.Add(new MechContext(mech.Value));
			}
		}

		if( mechesWithSameTier.Count == 0 )
		{
			return original;
		}

		int index = Random.Range(0, mechesWithSameTier.Count);

        MechContext result = mechesWithSameTier[index];

        MechContext newResult =  new MechContext(result.Body, result.Weapons);
        newResult.Name = result.Name;

        newResult.LeftWeaponIndex  = Random.Range(0, result.Weapons.Count);
        newResult.RightWeaponIndex = Random.Range(0, result.Weapons.Count);
		newResult.UpgradeLevel     = (uint)Random.Range(0, 5);

		for (int  i = 0; i < 6; i++) 
		{
            newResult.WeaponUpgrades[i] = (uint)Random.Range(0, 6);
        }

        if (result.Body.Skins.Count > 0)
        {
            index = Random.Range(0, result.Body.Skins.Count);
            newResult.SkinId = result.Body.Skins[index].Id;
        }

        return newResult;
    }

    /// <summary>
    /// Applies weights 2, 4 and 7 over the first count weapons, so three weapons give 2/13, 4/13
    /// and 7/13. A count above 3 throws on ws[i], and a count of 0 yields index 0.
    /// </summary>
    public int RandomWeaponIndex(int count)
    {
        List<float> ws = new List<float>() { 2.0f, 4.0f, 7.0f };

        List<float> weights = new List<float>();

        for (int i = 0; i < count; i++)
        {
            weights.Add(ws[i]);
        }

        int index = GetRandomIndexFromWeights(weights);
        return index;
    }

    /// <summary>
    /// Builds an opponent near the player's strength; a Unique type always gets upgrade 5, and
    /// other types take theirs from GetBotUpgrade.
    /// </summary>
    public MechContext GenerateBotMechContext(int playerMechUpgrade, int playerTier)
    {
        MechType chosenMechType;

        // Upgrades 2 and 3 draw type index 0 or 1 at 20% and 80%; other upgrades draw index 0, 1
        // or 2 at 20%, 50% and 30%.
        if (playerMechUpgrade == 2 || playerMechUpgrade == 3)
        {
            chosenMechType = (MechType) GetRandomIndexFromWeights(new List<float>() { 2.0f, 8.0f });
        }
        else
        {
            chosenMechType = (MechType) GetRandomIndexFromWeights(new List<float>() { 2.0f, 5.0f, 3.0f });
        }

        bool sameTier = GetRandomIndexFromWeights(new List<float>() { 8.0f, 2.0f }) == 0;

        int chosenTier = playerTier;
        int upgradeLevel = playerMechUpgrade;

        // Low upgrades may step the tier down (floored at 0), high upgrades may step it up (capped
        // at 5), and upgrades 2 and 3 keep it; sameTier holds 80% of the time. GetBotUpgrade only
        // finds values across a tier border when the player's upgrade sits near that border, and
        // these ranges keep that true.
        if (playerMechUpgrade < 2)
        {
            switch (chosenMechType)
            {
                case MechType.Common:
                case MechType.Premium:
                    chosenTier = sameTier ? playerTier : Mathf.Max(playerTier - 1, 0);
                    break;
                case MechType.Unique:
                    chosenTier = Mathf.Max(playerTier - 1, 0);
                    break;
            }
        }
        else if (playerMechUpgrade > 3)
        {
            switch (chosenMechType)
            {
                case MechType.Common:
                case MechType.Premium:
                    chosenTier = sameTier ? playerTier : Mathf.Min(playerTier + 1, 5);
                    break;
                case MechType.Unique:
                    chosenTier = playerTier;
                    break;
            }
        }
        else
        {
            chosenTier = playerTier;
        }

        // A Unique draw on tier 0 becomes Common.
        if (chosenTier == 0 && chosenMechType == MechType.Unique)
        {
            chosenMechType = MechType.Common;
        }

        ///choose upgrade level
        if (chosenMechType == MechType.Unique)
        {
            upgradeLevel = 5;
        }
        else
        {
            upgradeLevel = GetBotUpgrade(chosenTier, playerTier, playerMechUpgrade);
        }

        ///choose chasse
        MechContext mechContext = null;
        // Takes the first entry, in Items' order, that matches both tier and type. Technocrat and
        // OldRustyXmas count as Premium, Cult as Unique, and every other corporation as Common.
        foreach (KeyValuePair<string, MechContext> keyValuePair in Items)
        {
            int tier = (int)keyValuePair.Value.Body.Tier;
            string corporation = keyValuePair.Value.Body.Corporation;

            MechType mechType = MechType.Common;

            if (corporation == MechCorporation.Technocrat || corporation == MechCorporation.OldRustyXmas)
            {
                mechType = MechType.Premium;
            }
            else if (corporation == MechCorporation.Legion || corporation == MechCorporation.OldRusty)
            {
                mechType = MechType.Common;
            }
            else if (corporation == MechCorporation.Cult)
            {
                mechType = MechType.Unique;
            }

            if (tier == chosenTier && mechType == chosenMechType)
            {
                mechContext = new MechContext( keyValuePair.Value );
                break;
            }
        }

        // With no match, the bot copies the player's current mech, looked up in Items by name, and
        // an error is logged.
        if (mechContext == null)
        {
            mechContext = new MechContext(Items[PlayerIONetwork.Instance.Player.CurrentMechContext.Name]);
            Debug.LogError("Didn't found mech body for bot!!!");
        }

        ///creating context

        MechContext resultMechContext = new MechContext(mechContext.Body, mechContext.Weapons);
        resultMechContext.Name = mechContext.Name;
        resultMechContext.LeftWeaponIndex = RandomWeaponIndex(mechContext.Weapons.Count);
        resultMechContext.RightWeaponIndex = RandomWeaponIndex(mechContext.Weapons.Count);
        resultMechContext.UpgradeLevel = (uint)upgradeLevel;

        // Each slot copies the player's mech upgrade 90% of the time and otherwise takes one less,
        // floored at 0; upgradeLevel is not used here.
        for (int i = 0; i < 6; i++)
        {
            ///90% is equal to player upgrade
            bool equalPlayer = Random.Range(0f, 1f) < 0.9f;
            int upgrade = playerMechUpgrade;
            if (!equalPlayer)
            {
                upgrade = System.Math.Max(0, upgrade - 1);
            }
            resultMechContext.WeaponUpgrades[i] = (uint)upgrade;
        }

        //skins
        if (mechContext.Body.Skins.Count > 0)
        {
            // notPaidSkins collects skins with a positive HardCurrency, and paidSkins collects the
            // rest.
            List<string> paidSkins = new List<string>();
            List<string> notPaidSkins = new List<string>();

            foreach(SkinContext skin in mechContext.Body.Skins)
            {
                if (skin.HardCurrency > 0)
                {
                    notPaidSkins.Add(skin.Id);
                }
                else
                {
                    paidSkins.Add(skin.Id);
                }
            }

            // True about one time in six, so a hard-currency skin is worn roughly five times in
            // six when any exists. In the other case, if there are no free skins, SkinId becomes
            // empty.
            bool purshased = Random.Range(0.0f, 6.0f) < 1.0f;

            if (purshased || notPaidSkins.Count == 0)
            {
                if (paidSkins.Count == 0)
                {
                    ///hack for huntsman, etc
                    resultMechContext.SkinId = string.Empty;
                }
                else
                {
                    int chosenSkinId = Random.Range(0, paidSkins.Count);
                    resultMechContext.SkinId = paidSkins[chosenSkinId];
                }
            }
            else
            {
                int chosenSkinId = Random.Range(0, notPaidSkins.Count);
                resultMechContext.SkinId = notPaidSkins[chosenSkinId];
            }
        }

        return resultMechContext;
    }

    /// <summary>
    /// Works on the scale tier * 6 + upgrade. The window is the bot tier's six values, cut to
    /// within 2 of the player's value. A distance of 0, 1 or 2 present in the window is drawn at
    /// weights 16, 3 and 1, given a random sign, and mirrored if it lands outside; % 6 then gives
    /// the upgrade. Player tier 1 upgrade 5 (value 11) against bot tier 2: the window is 12 to 13,
    /// distance 1 (75%) gives 12 and upgrade 0, and distance 2 gives 13 and upgrade 1.
    /// </summary>
    private int GetBotUpgrade(int botTear, int playerTier, int playerUpgrade)
    {
        int minUpgradeBotTear = botTear * 6;
        int maxUpgradeBotTear = botTear * 6 + 5;

        int playerUpgradeValue = playerTier * 6 + playerUpgrade;

        int minUpgrade = Mathf.Max(minUpgradeBotTear, playerUpgradeValue - 2);
        int maxUpgrade = Mathf.Min(maxUpgradeBotTear, playerUpgradeValue + 2);

        Dictionary<int, bool> lvlRange = new Dictionary<int, bool>();

        for (int i = minUpgrade; i <= maxUpgrade; i++)
        {
            lvlRange[System.Math.Abs(playerUpgradeValue - i)] = true;
        }

        List<float> range    = new List<float>() { 16.0f, 3.0f, 1.0f };
        List<float> weights = new List<float>();  

        // Both the weights and the key list below follow lvlRange's enumeration order, so the
        // drawn index matches its distance.
        foreach (KeyValuePair<int, bool> val in lvlRange)
        {
            weights.Add(range[val.Key]);
        }

        int chosen = new List<int>(lvlRange.Keys)[GetRandomIndexFromWeights(weights)];

        int Direct = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
        int differenceWithUpgrade = chosen * Direct;
        int finalUpgradeValue = playerUpgradeValue + differenceWithUpgrade;

        if (finalUpgradeValue > maxUpgrade || finalUpgradeValue < minUpgrade)
        {
            finalUpgradeValue = playerUpgradeValue - differenceWithUpgrade;
        }

        return finalUpgradeValue % 6;
    }

   

    /// <summary>
    /// Draws rand in [0, sum] and returns the first index whose running total reaches it; weights
    /// 2, 5, 3 with rand 6.3 give totals 2 then 7, so index 1. An empty list logs an error and
    /// returns 0.
    /// </summary>
    private int GetRandomIndexFromWeights(List<float> weights)
    {
        float vsum = 0;

        foreach (float w in weights)
        {
            vsum += w;
        }

        List<float> progression = new List<float>();
        float v = 0;

        float rand = UnityEngine.Random.Range(0f, 1f) * vsum;
        for (int i = 0; i < weights.Count; i++)
        {
            float w = weights[i];
            v += w;
            progression.Add(v);
            if (rand <= v)
            {
                return i;
            }
        }

        Debug.LogError("index not found");
        return 0;
    }

	/// <summary>
	/// Returns a new context that shares the stored body and weapon list; its weapon upgrades start
	/// at zero.
	/// </summary>
	public override MechContext GetContext (string key)
	{
		return new MechContext(Items[key]);
	}

    public Dictionary<string, MechContext> GetContexts(string corporation)
    {
        Dictionary<string, MechContext> result = new Dictionary<string, MechContext>();
        foreach(KeyValuePair<string, MechContext> keyValuePair in Items)
        {
            if (keyValuePair.Value.Body.Corporation == corporation)
            {
                result.Add(keyValuePair.Key, new MechContext(keyValuePair.Value));
            }
        }

        return result;
    }
}
