using UnityEngine;

/// <summary>
/// This class contains possible corporations of mechs.
/// </summary>
public class MechCorporation
{
    /// <summary>
    /// These values must match the Corporation strings in the mech data; comparisons are exact.
    /// </summary>
    public static string Legion = "legion";
    public static string Technocrat = "techno";
    public static string Cult = "cult";
    public static string OldRusty = "old-rusty";
    public static string OldRustyXmas = "old-rusty-xmas";
}
