/*
 * Describes one shop pack: text fields taken straight from XML attributes, with prices, discount
 * and reusable kept as raw strings, plus the items the pack contains. The copy constructor
 * duplicates each IncludedInPackContext, so a copy shares no item objects with its source.
 */
using System.Collections.Generic;

/// <summary>
/// This class contains pack description for shop.
/// </summary>
public class PackContext : ItemContext
{
    public string Id;
    public string Type;
    public string Name;
    public string Description;
    public string Icon;
    /// <summary>
    /// Raw attribute text; PackParser stores an empty string when the attribute is missing.
    /// </summary>
    public string DollarPrice;
    public string HardCurrencyPrice;
    public string Discount;
    public string StoreId;
    public string Reusable;
    public string Sku;

    public PackContext()
    {
    }

    public PackContext (PackContext context) : base (context)
    {
        Id = context.Id;
        Type = context.Type;
        Name = context.Name;
        Description = context.Description;
        Icon = context.Icon;
        DollarPrice = context.DollarPrice;
        HardCurrencyPrice = context.HardCurrencyPrice;
        Discount = context.Discount;
        StoreId = context.StoreId;
        Reusable = context.Reusable;
        Sku = context.Sku;

        // A source with null IncludedItems yields an empty list here, not null.
        IncludedItems = new List<IncludedInPackContext>();

        if (context.IncludedItems != null)
        {
            foreach (IncludedInPackContext includedItem in context.IncludedItems)
            {
                IncludedItems.Add(new IncludedInPackContext(includedItem));
            }
        }
    }

    public List<IncludedInPackContext> IncludedItems
    {
        get;
        set;
    }

    public override string ToString ()
    {
        return string.Format ("[PackContext: Name={0} IncludedItems={1}]",Name,IncludedItems);
    }
}
