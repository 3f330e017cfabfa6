/*
 * XML-mapped purchasable currency entry: store id, category Type used by the constructor's
 * filters, display name, amount Value, free amount, icon, and price, SKU and tax kept as strings.
 */
using System.Xml.Serialization;

public class CurrencyContext : ItemContext
{
	[XmlAttribute("StoreId")]
	public string StoreId { get; set; }

    [XmlAttribute("Type")]
    public string Type { get; set; }
	
    [XmlAttribute("Name")]
    public string Name { get; set; }
	
    [XmlAttribute("Value")]
	public int Value { get; set; }
	
    [XmlAttribute("Free")]
	public int Free { get; set; }
	
    [XmlAttribute("Icon")]
	public string Icon { get; set; }
	
    [XmlAttribute("Price")]
    public string Price { get; set; }
	
    [XmlAttribute("SKU")]
    public string SKU { get; set; }
	
    [XmlAttribute("Taxe")]
    public string Taxe { get; set; }

    public CurrencyContext()
    {
    }
	
	/// <summary>
	/// Copies the currency fields after the base copies the shared ones, so each created currency
	/// is separate from the parsed template.
	/// </summary>
	public CurrencyContext(CurrencyContext context)
		: base(context)
	{
		StoreId = context.StoreId;
		Type = context.Type;
		Name = context.Name;
		Value = context.Value;
		Free = context.Free;
		Icon = context.Icon;
		Price = context.Price;
		SKU = context.SKU;
		Taxe = context.Taxe;
	}
}
