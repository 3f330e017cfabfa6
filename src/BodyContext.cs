/*
 * XML-mapped data for a body item: skins, gear level, legs path, corporation, unlock level, icon
 * and store text on top of the shared item fields, with a copy constructor so a creator can hand
 * out fresh instances.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

public class BodyContext : ItemContext
{
	[XmlArray("skins")]
	[XmlArrayItem("skin")]
	public List<SkinContext> Skins { get; set; }
	[XmlAttribute("GearLevel")]
	public uint GearLevel;
	[XmlAttribute("LegsPath")]
	public string LegsPath;
	[XmlAttribute("Corporation")]
	public string Corporation;
	[XmlAttribute("UnlockLevel")]
	[DefaultValue(0)]
	public int UnlockLevel;
	[XmlAttribute("Icon")]
	[DefaultValue(0)]
	public string Icon;
	[XmlAttribute("StoreDescription")]
	public string StoreDescription;
	
	public BodyContext()
	{
	}
	
	public BodyContext(BodyContext context)
		: base(context)
	{
		GearLevel = context.GearLevel;
		LegsPath = context.LegsPath;
		Corporation = context.Corporation;
		UnlockLevel = context.UnlockLevel;
		// Only the list reference is assigned, so the copy and its source share one Skins list.
		Skins = context.Skins;
		Icon = context.Icon;
		Description = context.Description;
		StoreDescription = context.StoreDescription;
	}
}
