// Stand-in for Unity's physics: colliders and rigidbodies hold their values; nothing simulates or collides.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		public Bounds bounds { get { return new Bounds(transform.position, BoundsSize); } }
		internal virtual Vector3 BoundsSize { get { return Vector3.zero; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 BoundsSize { get { return Vector3.Scale(size, transform.lossyScale); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// Ignores the transform's scale, which Unity applies to the radius.
		/// </summary>
		internal override Vector3 BoundsSize { get { return Vector3.one * radius * 2f; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Every mode here divides by mass, and only Impulse skips the fixed time step; in Unity,
		/// Acceleration and VelocityChange ignore mass, and VelocityChange is also applied without
		/// the time step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.rotation * torque / mass * Time.fixedDeltaTime; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// Unity's built-in layers, and the one user layer the game names ("Fuck"): the project's layer settings.
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Fuck" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
	}
}
