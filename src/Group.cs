/// <summary>
/// Power-up groups.
/// </summary>
public enum Group
{
    Defense,
    Sabotage,
    Damage
}
