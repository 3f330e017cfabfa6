// Stands in for the Facebook SDK: a sign-in service that never signs in and answers every call with an error.
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	private const string Refused = "Facebook is not available";

	public static bool IsLoggedIn { get { return false; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Login(string scope, FacebookDelegate callback) { Refuse(callback); }
	/// <summary>
	/// Does nothing in this stub; the SDK would end the session, but this stub never has one.
	/// </summary>
	public static void Logout() { }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback) { Refuse(callback); }

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Refuse(callback);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Refuse(callback);
	}

	private static void Refuse(FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, Refused));
	}
}
