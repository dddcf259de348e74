// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, collisions, raycasts and the
// camera's screen rays. No simulation: collisions and triggers are messages the host sends.
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	/// <summary>Taken as a box at its transform's position, sized by its lossy scale times size.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) { velocity += force; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		/// <summary>Pushes away from the centre (lowered by upwardsModifier), less with distance, none past the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
		{
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude > explosionRadius) return;
			AddForce((d + Vector3.up * upwardsModifier).normalized * explosionForce * (1 - d.magnitude / explosionRadius));
		}

		public void Sleep() { }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static Collider[] Live() { return Host.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray(); }

		/// <summary>The nearest enabled collider on the mask that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 half = Vector3.Scale(c.transform.lossyScale, c.size) / 2, centre = c.transform.position;
				float near = 0, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Axis(ray.origin, i) - Axis(centre, i), d = Axis(ray.direction, i), h = Math.Abs(Axis(half, i));
					if (Math.Abs(d) < 1e-8) { miss = Math.Abs(o) > h; continue; }
					float t1 = (-h - o) / d, t2 = (h - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || near > maxDistance || near >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { distance = near, point = ray.GetPoint(near), collider = c };
			}
			return hitInfo.collider != null;
		}
		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>Orthographic: the screen centre maps to the camera's position, the screen height to 2 × orthographicSize.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float u = 2 * orthographicSize / Screen.height;
			Vector3 origin = transform.position + transform.right * ((p.x - Screen.width / 2f) * u) + transform.up * ((p.y - Screen.height / 2f) * u);
			return new Ray(origin, transform.forward);
		}
	}
}
