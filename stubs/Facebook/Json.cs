// Stands in for the Facebook SDK's MiniJSON: Deserialize, which the game calls only on a Facebook answer that never comes.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		// The game parses only a successful Facebook call's text, and every Facebook call here fails.
		public static object Deserialize(string json) { return null; }
	}
}
