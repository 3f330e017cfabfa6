/*
 * Lazily created store of currency contexts from the currency data file, with four filters that
 * split them by their Type attribute: energy, material, credits and packs. Each filter builds a
 * new dictionary keyed like Items, so callers may add or remove entries without touching the
 * store, while the contexts inside are the same objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyConstructor : ItemsConstructor<CurrencyConstructor, CurrencyContext>
{
	public const string CurrencyListFileName = "GameData/Currency.txt";
	
	public CurrencyConstructor()
		: base()
	{
	}
	
	public override string DataFileName
	{
		get
		{
			return CurrencyListFileName;
		}
	}
	
	public Dictionary<string, CurrencyContext> GetEnergyContexts()
	{
		var result = new Dictionary<string, CurrencyContext>();
		
		foreach (var context in Items)
		{
			// Exact, case-sensitive match, so a Type of Energy is not returned here.
			if (context.Value.Type.Equals("energy"))
				result.Add(context.Key, context.Value);
		}

		return result;
	}
	
	public Dictionary<string, CurrencyContext> GetMaterialContexts()
	{
		var result = new Dictionary<string, CurrencyContext>();
		
		foreach (var context in Items)
		{
			if (context.Value.Type.Equals("material"))
				result.Add(context.Key, context.Value);
		}

		return result;
	}
	
	public Dictionary<string, CurrencyContext> GetCreditsContexts()
	{
		var result = new Dictionary<string, CurrencyContext>();
		
		foreach (var context in Items)
		{
			if (context.Value.Type.Equals("credits"))
				result.Add(context.Key, context.Value);
		}

		return result;
	}
	
	public Dictionary<string, CurrencyContext> GetPacksContexts()
	{
		var result = new Dictionary<string, CurrencyContext>();
		
		foreach (var context in Items)
		{
			if (context.Value.Type.Equals("packs"))
				result.Add(context.Key, context.Value);
		}

		return result;
	}
}
