/*
 * Maps a power-up type string to a Group: the two defensive types give Defense, the three sabotage
 * types give Sabotage, and damage gives Damage.
 */
using System.Collections.Generic;

public class PowerUpGroup
{
    private static Dictionary<string, int> fw;

    public static Group GetType(string type)
    {
        switch (type)
        {
            case "repair":
            case "shield":
                {
                    return Group.Defense;
                }
            case "blind":
            case "inversion":
            case "weaponBlock":
                {
                    return Group.Sabotage;
                }
            case "damage":
                {
                    return Group.Damage;
                }
        }

        // Any other string, including null, falls through to Damage.
        return Group.Damage;
    }
}
