/*
 * Turns a pack XML element into a PackContext: PackParser reads the element's attributes and
 * builds one IncludedInPackContext per child element. Each included item keeps its quantity, an
 * optional id and paint, and a node name folded to a shared category.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// This class is for reading data from xml node in PackListFile about packs 
/// </summary>
public class IncludedInPackContext
{
    public string NodeName;
    public int    Value;
    public string Id;
    public int    Count;
    public string Paint;

    /// <summary>
    /// Both value and count set Value and Count, so either attribute works; when both are present,
    /// count is read second and wins. A non-integer value makes int.Parse throw.
    /// </summary>
    public IncludedInPackContext(XmlAttributeCollection attributes, string nodeName)
    {
        XmlAttribute atrib = attributes["value"];

        if (atrib != null)
        {
            Count = Value = int.Parse(atrib.Value);
        }


        atrib = attributes["count"];
        if (atrib != null)
        {
            Value = Count = int.Parse(atrib.Value);
        }


        atrib = attributes["id"];
        if (atrib != null)
        {
            Id = atrib.Value;
        }

        atrib = attributes["paint"];
        if (atrib != null)
        {
            Paint = atrib.Value;
        }

        NodeName = nodeName;

        // Element names starting with powerup, boost or mech collapse to that prefix, so mech2
        // becomes mech.
        if (NodeName.StartsWith("powerup"))
        {
            NodeName = "powerup";
        }

        if (NodeName.StartsWith("boost"))
        {
            NodeName = "boost";
        }

        if (NodeName.StartsWith("mech"))
        {
            NodeName = "mech";
        }
    }

    public IncludedInPackContext(IncludedInPackContext context)
    {
        NodeName = context.NodeName;
        Value = context.Value;
        Id = context.Id;
        Count = context.Count;
        Paint = context.Paint;
    }
}

/// <summary>
/// This class is necessary to parse xml file to PackContext.
/// </summary>
public class PackParser
{
    public PackParser()
    {
    }

    /// <summary>
    /// The name, description, icon and type attributes are required: a missing one leaves a null
    /// attribute, and reading its Value throws. The other attributes fall back to an empty string.
    /// </summary>
    public PackContext Parse(XmlNode node)
    {
        PackContext context = new PackContext();
        context.Name = node.Attributes["name"].Value;
        context.Description = node.Attributes["description"].Value;
        context.Icon = node.Attributes["icon"].Value;
        // The element name doubles as the pack Id.
        context.Id = node.Name;

        XmlAttribute atrib = node.Attributes["discount"];
        context.Discount = (atrib != null ? atrib.Value : string.Empty);

        atrib = node.Attributes["dollar-price"];
        context.DollarPrice = (atrib != null ? atrib.Value : string.Empty);

        atrib = node.Attributes["hc-price"];
        context.HardCurrencyPrice = (atrib != null ? atrib.Value : string.Empty);

        atrib = node.Attributes["reusable"];
        context.Reusable = (atrib != null ? atrib.Value : string.Empty);

        atrib = node.Attributes["sku"];
        context.Sku = (atrib != null ? atrib.Value : string.Empty);

        atrib = node.Attributes["storeId"];
        context.StoreId = (atrib != null ? atrib.Value : string.Empty);

        context.Type = node.Attributes["type"].Value;

        List<IncludedInPackContext> includedItems = new List<IncludedInPackContext>();

        foreach (XmlNode childNode in node.ChildNodes)
        {
            // Comments, text and other non-element children are skipped, since they carry no item
            // attributes.
            if (childNode.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            IncludedInPackContext includedItem = new IncludedInPackContext(childNode.Attributes, childNode.Name);
            includedItems.Add(includedItem);
        }

        context.IncludedItems = includedItems;

        return context;
    }
}
