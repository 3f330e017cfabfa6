// Stands in for the Unity engine: physics types that hold what is set on them; raycasts hit nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			// Unlike Unity, which tests the scene's colliders, this stub hits nothing: every ray
			// returns false with a default hitInfo.
			return false;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(origin, direction, out hitInfo, distance);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider collider { get; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		/// <summary>
		/// Empty here, whereas Unity pushes the body away from explosionPosition.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider { }

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public int direction { get; set; }
	}

	public struct LayerMask
	{
		// The one layer the game names, NGUI's, is the first user layer.
		public static int NameToLayer(string layerName) { return layerName == "NGUI" ? 8 : -1; }
	}

	public enum RigidbodyInterpolation { Interpolate }
	public enum CollisionDetectionMode { Discrete }
	[System.Flags]
	public enum RigidbodyConstraints { FreezePositionY = 4, FreezeRotationX = 16 }
}
