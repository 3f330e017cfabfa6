/*
 * XML-mapped boost record with type, duration, increase and icon on top of the shared item fields;
 * the copy constructor clones a parsed template for each created item.
 */
using System.Xml.Serialization;

public class BoostContext : ItemContext
{
	[XmlAttribute("Type")]
	public string Type { get; set; }
	
    [XmlAttribute("Duration")]
	public int Duration { get; set; }
	
    [XmlAttribute("Increase")]
	public int Increase { get; set; }
	
    [XmlAttribute("Icon")]
	public string Icon { get; set; }

    public BoostContext()
    {
    }
	
	public BoostContext(BoostContext context)
		: base(context)
	{
		Type = context.Type;
		Duration = context.Duration;
		Increase = context.Increase;
		HardCurrency = context.HardCurrency;
		Name = context.Name;
		Description = context.Description;
		Icon = context.Icon;
	}
}
