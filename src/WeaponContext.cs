using System.Collections.Generic;
using System.Xml.Serialization;

public class WeaponContext : ItemContext
{
	[XmlArray("skins")]
	[XmlArrayItem("skin")]
	public List<SkinContext> Skins { get; set; }
	/// <summary>
	/// 1 machine gun, 2 cannon, 3 rocket launcher, as in WeaponType.
	/// </summary>
	[XmlAttribute("Type")]
	public uint Type;
	[XmlAttribute("GearLevel")]
	public uint GearLevel;
	[XmlAttribute("UnlockLevel")]
	public uint UnlockLevel;
	[XmlAttribute("PrefabPath")]
	public string PrefabPath;
	/// <summary>
	/// Machine gun heat, on a 0 to 100 scale, gained while firing and lost while cooling.
	/// </summary>
	[XmlAttribute("HeatPerSecond")]
	public float HeatPerSecond;
	[XmlAttribute("CoolPerSecond")]
	public float CoolPerSecond;
	
	public WeaponContext()
	{
	}
	
	/// <summary>
	/// Copy constructor; the Skins list is shared by reference, not cloned.
	/// </summary>
	public WeaponContext(WeaponContext context)
		: base(context)
	{
		Skins = context.Skins;
		Type = context.Type;
		GearLevel = context.GearLevel;
		UnlockLevel = context.UnlockLevel;
		PrefabPath = context.PrefabPath;
		HeatPerSecond = context.HeatPerSecond;
		CoolPerSecond = context.CoolPerSecond;
	}
	
	/// <summary>
	/// Damage per shot at the given gear level, by the economy formula for this weapon type.
	/// </summary>
	public float GetDamage(int gearLevel)
	{
		return GameEconomics.Instance.DamagePerShot((WeaponType)Type, gearLevel);
	}
}
