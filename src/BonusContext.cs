/*
 * XML-mapped bonus record: corporation, experience and skin on top of the shared item fields.
 */
using System.Xml.Serialization;

public class BonusContext : ItemContext
{
    [XmlAttribute("Corporation")]
    public string Corporation { get; set; }
	
	[XmlAttribute("Experience")]
    public int Experience { get; set; }
	
	[XmlAttribute("Skin")]
    public string Skin { get; set; }

    public BonusContext()
    {
    }
	
	/// <summary>
	/// Used by the bonus creator so each request gets its own instance.
	/// </summary>
	public BonusContext(BonusContext context)
		: base(context)
	{
		Corporation = context.Corporation;
		SoftCurrency = context.SoftCurrency;
		Experience = context.Experience;
		Skin = context.Skin;
	}
}
