// Stands in for the Google Play billing plug-in: it records what is asked and every purchase stays unpaid.
using System.Collections.Generic;

public static class GoogleIAB
{
	public static readonly List<string> Purchases = new List<string>();

	public static void init(string key) { }
	public static void purchaseProduct(string sku) { Purchases.Add(sku); }

	public static void Reset() { Purchases.Clear(); }
}
