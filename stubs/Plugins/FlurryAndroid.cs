// Stands in for the Flurry analytics plug-in: it records events and sends nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void onStartSession(string apiKey, bool initializeIn, bool enableTestAds) { }
	public static void onEndSession() { }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters == null ? null : new Dictionary<string, string>(parameters)));
	}
}
