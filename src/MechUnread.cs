using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The "new" markers of one mech: the mech itself, its armour upgrade and each weapon upgrade
/// (index = weapon * 2 + slot). Stored in the player object under "Unread-" + mech id.
/// </summary>
public class MechUnread
{
	public string Mechid;
	public bool NewMech;
	public bool NewArmorUpgrade;
	public List<bool> WeaponsUpgrades = new List<bool>();
	
	public MechUnread(string mechId)
	{
		Mechid = mechId;
		// Three weapons, two slots each, as in MechContext.WeaponUpgrades.
		for (int i = 0; i < 6; i++)
		{
			WeaponsUpgrades.Add(false);
		}
	}
	
	private string Key
	{
		get { return "Unread-" + Mechid; }
	}
	
	public void Load(DatabaseObject dbObject)
	{
		DatabaseObject unread = dbObject.GetObject(Key);
		if (unread == null)
		{
			return;
		}
		
		NewMech = unread.GetBool("NewMech", false);
		NewArmorUpgrade = unread.GetBool("NewArmorUpgrade", false);
		for (int i = 0; i < WeaponsUpgrades.Count; i++)
		{
			WeaponsUpgrades[i] = unread.GetBool("WeaponUpgrade" + i, false);
		}
	}
	
	public void Save(DatabaseObject dbObject)
	{
		DatabaseObject unread = new DatabaseObject();
		unread.Set("NewMech", NewMech);
		unread.Set("NewArmorUpgrade", NewArmorUpgrade);
		for (int i = 0; i < WeaponsUpgrades.Count; i++)
		{
			unread.Set("WeaponUpgrade" + i, WeaponsUpgrades[i]);
		}
		
		dbObject.Set(Key, unread);
	}
}
