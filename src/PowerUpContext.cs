/*
 * Power-up settings read from XML attributes with the same names as the properties, plus a copy
 * constructor that duplicates each of its own properties on top of the base item copy.
 */
using System.Xml.Serialization;

/// <summary>
/// This class is for getting power up data from xml.
/// </summary>
public class PowerUpContext : ItemContext
{
    public PowerUpContext()
    {
    }

    public PowerUpContext(PowerUpContext context) : base(context)
    {
        // Type is compared with the PowerUpType strings, such as repair.
        Type = context.Type;
        Icon = context.Icon;
        Absorption = context.Absorption;
        // The timed power-ups use Time as a duration in seconds, comparing it with summed frame
        // times.
        Time = context.Time;
        Repair = context.Repair;
        // Damage becomes the hit amount of direct-damage power-ups.
        Damage = context.Damage;
        CostStep = context.CostStep;
        ModType = context.ModType;
        LongDescription = context.LongDescription;
    }

    [XmlAttribute("Type")]
    public string Type
    {
        get;
        set;
    }

    [XmlAttribute("Icon")]
    public string Icon
    {
        get;
        set;
    }

    [XmlAttribute("Absorption")]
    public int Absorption
    {
        get;
        set;
    }

    [XmlAttribute("Time")]
    public int Time
    {
        get;
        set;
    }

    [XmlAttribute("Repair")]
    public int Repair
    {
        get;
        set;
    }

    [XmlAttribute("Damage")]
    public int Damage
    {
        get;
        set;
    }

    [XmlAttribute("CostStep")]
    public int CostStep
    {
        get;
        set;
    }

    [XmlAttribute("ModType")]
    public string ModType
    {
        get;
        set;
    }

    [XmlAttribute("LongDescription")]
    public string LongDescription
    {
        get;
        set;
    }
}
