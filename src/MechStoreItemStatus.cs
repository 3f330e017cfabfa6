/*
 * Status strings; GetLogo also uses them as icon lookup keys.
 */
using UnityEngine;

public class MechStoreItemStatus
{
	public const string Bought = "bought";
	public const string Locked = "locked";
	public const string New = "new";
}
