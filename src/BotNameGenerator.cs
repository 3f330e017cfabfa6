using UnityEngine;

/// <summary>
/// Makes a pilot name for a bot from a random first and last part.
/// </summary>
public static class BotNameGenerator
{
    private static readonly string[] FirstParts = { "Iron", "Steel", "Rusty", "Red", "Black", "Silent", "Mad", "Lucky" };
    private static readonly string[] LastParts = { "Wolf", "Hammer", "Viper", "Titan", "Falcon", "Reaper", "Bolt", "Raven" };

    public static string Generate()
    {
        return FirstParts[Random.Range(0, FirstParts.Length)] + LastParts[Random.Range(0, LastParts.Length)];
    }
}
