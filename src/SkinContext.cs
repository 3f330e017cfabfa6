/*
 * Carries one mech skin's asset paths, material, prices and display text, mapped from the XML
 * attributes named in each XmlAttribute.
 */
using System.Xml.Serialization;

/// <summary>
/// This class contains mech skin paths.
/// </summary>
public class SkinContext
{
    [XmlAttribute("Id")]
    public string Id;

    [XmlAttribute("LegsPath")]
    public string LegsPath;

    [XmlAttribute("ReflectionLegsPath")]
    public string ReflectionLegsPath;

    [XmlAttribute("BodyPath")]
    public string BodyPath;

    [XmlAttribute("ReflectionBodyPath")]
    public string ReflectionBodyPath;

    [XmlAttribute("Material")]
    public string Material;

    [XmlAttribute("WeaponPath")]
    public string WeaponPath;

    [XmlAttribute("ReflectionWeaponPath")]
    public string ReflectionWeaponPath;

    [XmlAttribute("SoftCurrency")]
    public int SoftCurrency;

    /// <summary>
    /// A positive value puts the skin in the pool that GenerateBotMechContext picks from about five
    /// times in six.
    /// </summary>
    [XmlAttribute("HardCurrency")]
    public int HardCurrency;

    /// <summary>
    /// Filled from the Preview attribute.
    /// </summary>
    [XmlAttribute("Preview")]
    public string PreviewIcon;

    [XmlAttribute("Name")]
    public string Name;

    [XmlAttribute("Description")]
    public string Description;
}
