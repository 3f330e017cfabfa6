/*
 * Abstract base for the XML-mapped item records, holding id, mesh path, soft and hard currency
 * amounts, name, description and tier as attributes. The copy constructor copies these shared
 * fields and is chained by each derived copy constructor.
 */
using System.Xml.Serialization;

public abstract class ItemContext
{
	[XmlAttribute("Id")]
	public string Id { get; set; }
	
    [XmlAttribute("MeshPath")]
    public string MeshPath { get; set; }
	
    [XmlAttribute("SoftCurrency")]
    public int SoftCurrency { get; set; }
	
    [XmlAttribute("HardCurrency")]
    public int HardCurrency { get; set; }
	
    [XmlAttribute("Name")]
    public string Name { get; set; }
	
    [XmlAttribute("Description")]
    public string Description { get; set; }
	
    [XmlAttribute("Tier")]
    public uint Tier { get; set; }

    public ItemContext()
    {
    }
	
	public ItemContext(ItemContext context)
    {
		Id = context.Id;
        MeshPath = context.MeshPath;
        SoftCurrency = context.SoftCurrency;
        HardCurrency = context.HardCurrency;
		Name = context.Name;
        Description = context.Description;
        Tier = context.Tier;
	}
}
