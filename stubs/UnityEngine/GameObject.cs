// Stands in for the Unity engine: GameObject with its components, active state, tags, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool asset;
		internal int layerValue;
		private readonly Transform _transform;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			asset = isAsset;
			_transform = new Transform();
			_transform.owner = this;
			components.Add(_transform);
			if (!isAsset) EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer
		{
			get { return layerValue; }
			set
			{
				if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				else layerValue = value;
			}
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (asset || destroyed || !activeSelfValue) return false;
				Transform p = _transform.parentValue;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			bool after = activeInHierarchy;
			if (!before && after) Activate(this);
			else if (before && !after) Deactivate(this);
		}

		// Awake (once) and OnEnable on each enabled behaviour of the active objects of this tree.
		internal static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) m.Wake();
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelfValue) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && m.awoken && !m.destroyed)
				{
					EngineLoop.StopRoutines(m);
					if (m.enabled) EngineLoop.Send(m, "OnDisable");
				}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy) m.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		private static void Collect<T>(GameObject g, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			found.AddRange(g.GetComponents<T>());
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed && EngineLoop.Send(m, methodName, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity also reads a name containing '/' as a path through
		/// the hierarchy, which this stub never does.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineLoop.objects)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that was never defined gives an empty array here, unlike Unity, which throws for
		/// an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}
}
