// Stands in for the Unity engine: Debug, PlayerPrefs, Random, Application, device settings, attributes and small enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, unlike Unity, where the float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		// Sets the level name and destroys (at the end of the frame) every object not kept by DontDestroyOnLoad.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			foreach (GameObject g in EngineLoop.objects.ToArray())
				if (ReferenceEquals(g.transform.parentValue, null) && !g.keepOnLoad) Object.Destroy(g);
		}
		/// <summary>
		/// OpenURL and Quit do nothing in this stub, while Unity opens the URL and closes the
		/// running player.
		/// </summary>
		public static void OpenURL(string url) { }
		public static void Quit() { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "5f2b8c0e4a7d4e1b9c3f6a8d2e0b7c41";
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static void IncreaseLevel() { }
		public static void DecreaseLevel() { }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class Caching
	{
		public static void CleanCache() { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { Self }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.Serialization
{
	internal static class SerializationNamespace { }
}
