// Stands in for the Unity engine: the Transform tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return ReferenceEquals(parentValue, null) ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentValue, null) ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return ReferenceEquals(parentValue, null) ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentValue, null) ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(parentValue, null) ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		internal Transform root { get { return ReferenceEquals(parentValue, null) ? this : parentValue.root; } }
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (ReferenceEquals(value, parentValue)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool before = gameObject.activeInHierarchy;
				Attach(value);
				position = p;
				rotation = r;
				Vector3 ps = ReferenceEquals(value, null) ? Vector3.one : value.lossyScale;
				localScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
				bool after = gameObject.activeInHierarchy;
				if (!before && after) GameObject.Activate(gameObject);
				else if (before && !after) GameObject.Deactivate(gameObject);
			}
		}

		internal void Attach(Transform newParent)
		{
			if (!ReferenceEquals(parentValue, null)) parentValue.children.Remove(this);
			parentValue = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
