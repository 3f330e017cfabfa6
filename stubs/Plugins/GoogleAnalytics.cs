// Stands in for the Google Analytics plug-in: it records each hit as "Call|arg|arg..." in Hits and sends nothing.
using System.Collections.Generic;

public static class GoogleAnalytics
{
	public static readonly List<string> Hits = new List<string>();

	public static void SendView(string screen) { Record("SendView", screen); }
	public static void SendEvent(string category, string action, string label, long value) { Record("SendEvent", category, action, label, value); }
	public static void SendSocial(string network, string action, string target) { Record("SendSocial", network, action, target); }
	public static void SendTiming(string category, long milliseconds, string name, string label) { Record("SendTiming", category, milliseconds, name, label); }
	public static void SendDimension(int index, string value) { Record("SendDimension", index, value); }
	public static void IncMetric(int index, string value) { Record("IncMetric", index, value); }

	private static void Record(string call, params object[] args) { Hits.Add(call + "|" + string.Join("|", args)); }
}
