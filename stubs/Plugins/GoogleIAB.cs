// Stands in for the Google Play billing plug-in: it records what is asked and every purchase stays unpaid.
using System.Collections.Generic;

public static class GoogleIAB
{
	public static string Key;
	public static readonly List<string> Purchases = new List<string>();
	private static readonly HashSet<string> _paid = new HashSet<string>();

	public static void init(string key) { Key = key; }
	public static void purchaseProduct(string sku) { Purchases.Add(sku); }

	public static bool IsPaid(string sku) { return _paid.Contains(sku); }
	// For tests only: nothing in the game or the stand-in marks a purchase paid.
	public static void MarkPaid(string sku) { _paid.Add(sku); }
	public static void Reset() { Key = null; Purchases.Clear(); _paid.Clear(); }
}
