// Stands in for the Unity engine: the frame loop, Unity messages by reflection, destruction and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Action> answers = new List<Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Frame(float deltaTime)
		{
			// The frame's time is taken whole here, however long, whereas Unity caps a frame's
			// deltaTime at Time.maximumDeltaTime.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due)
			{
				try { answer(); }
				catch (Exception e) { Debug.LogError(e); }
			}
			foreach (MonoBehaviour m in Live())
				if (!m.started && Alive(m))
				{
					m.started = true;
					Send(m, "Start");
				}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it as many times as
			// its fixed timestep fits in the elapsed time, which can be zero or several.
			Phase("FixedUpdate");
			Phase("Update");
			foreach (Invocation i in invokes.FindAll(i => i.due <= Time.time))
			{
				invokes.Remove(i);
				if (!i.target.destroyed) Send(i.target, i.method);
			}
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (!c.done && c.Ready()) c.Step();
			}
			routines.RemoveAll(c => c.done);
			Phase("LateUpdate");
			Input.EndFrame();
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			routines.Clear();
			invokes.Clear();
			answers.Clear();
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Application.loadedLevelName = "";
			Resources.files = null;
			Resources.prefabs.Clear();
		}

		// Runs the action at the start of the next frame, as an SDK delivers its answers on the main thread.
		internal static void Later(Action answer) { answers.Add(answer); }

		private static List<MonoBehaviour> Live()
		{
			var live = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour m && m.enabled) live.Add(m);
			return live;
		}

		private static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		private static void Phase(string message)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && Alive(m)) Send(m, message);
		}

		internal static MethodInfo Find(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name != name || m.IsGenericMethodDefinition || count > 1) continue;
					if (found == null || (count == 1) == withArgument) found = m;
				}
			methods[key] = found;
			return found;
		}

		// Calls a message by name on any access level; an IEnumerator result runs as a coroutine. False when there is no such method.
		internal static bool Send(MonoBehaviour target, string name, object value = null, bool withArgument = false)
		{
			MethodInfo m = Find(target.GetType(), name, withArgument);
			if (m == null) return false;
			object result = Invoke(target, m, value);
			if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && target.gameObject.activeInHierarchy)
				target.StartCoroutine(routine);
			return true;
		}

		internal static object Call(MonoBehaviour target, string name, object value, bool withArgument)
		{
			MethodInfo m = Find(target.GetType(), name, withArgument);
			return m == null ? null : Invoke(target, m, value);
		}

		private static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void StopRoutines(MonoBehaviour m)
		{
			foreach (Coroutine c in routines)
				if (ReferenceEquals(c.owner, m)) c.done = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) GameObject.Deactivate(g);
				DestroyTree(g);
				g.transform.Attach(null);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m.awoken)
				{
					StopRoutines(m);
					if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnDisable");
					Send(m, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		private static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && m.awoken && !m.destroyed)
				{
					StopRoutines(m);
					Send(m, "OnDestroy");
				}
			foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}
