/*
 * Lazily created store of bonus contexts loaded from the bonus data file, with lookups by
 * corporation alone or by corporation plus skin.
 */
using UnityEngine;

public class BonusConstructor : ItemsConstructor<BonusConstructor, BonusContext>
{
	public const string BonusListFileName = "GameData/Bonus.txt";
	
	public BonusConstructor()
		: base()
	{
	}
	
	public override string DataFileName
	{
		get
		{
			return BonusListFileName;
		}
	}
	
	/// <summary>
	/// Returns the first match in dictionary enumeration order, or null when none matches.
	/// </summary>
	public BonusContext GetContextByCorporation(string name)
	{
		foreach (var context in Items)
		{
			// Only entries whose Skin equals the empty string count as the corporation's plain
			// bonus.
			if (context.Value.Corporation.Equals(name) && context.Value.Skin == string.Empty)
			{
				return context.Value;
			}
		}

		return null;
	}
	
	public BonusContext GetContextBySkin(string corporation, string skin)
	{
		foreach (var context in Items)
		{
			if (context.Value.Corporation.Equals(corporation) && context.Value.Skin.Equals(skin))
			{
				return context.Value;
			}
		}

		return null;
	}
}
