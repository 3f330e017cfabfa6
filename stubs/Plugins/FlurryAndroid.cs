// Stands in for the Flurry analytics plug-in: it records sessions and events and sends nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static string ApiKey;
	public static bool SessionOpen;
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void onStartSession(string apiKey, bool initializeIn, bool enableTestAds) { ApiKey = apiKey; SessionOpen = true; }
	public static void onEndSession() { SessionOpen = false; }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters == null ? null : new Dictionary<string, string>(parameters)));
	}
}
