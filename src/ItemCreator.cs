/// <summary>
/// Builds a fresh item context from the template parsed out of the game data.
/// </summary>
public interface ItemCreator
{
	ItemContext Create();
}
