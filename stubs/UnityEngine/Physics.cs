// Part of the plain stand-in for the Unity engine (Unity is not available here): rigidbodies,
// colliders and physics queries. Nothing is simulated: values written can be read back, forces move
// nothing and no contact or trigger happens by itself. Members marked "host" are not Unity's.
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 centerOfMass { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>Plain: nothing is simulated, so the force moves nothing.</summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>Distance along the ray to this collider, or -1 when missed or started inside.</summary>
		internal virtual float Hit(Vector3 origin, Vector3 direction) { return -1f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override float Hit(Vector3 origin, Vector3 direction)
		{
			// Slab test in the box's local space, where the box is axis-aligned.
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-7f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i])
						return -1f;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct WheelFrictionCurve
	{
	}

	public struct WheelHit
	{
		public Vector3 normal { get; set; }
		public float forwardSlip { get; set; }
		public float sidewaysSlip { get; set; }
	}

	public class WheelCollider : Collider
	{
		private WheelHit m_Hit;
		private bool m_Grounded;

		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public WheelFrictionCurve sidewaysFriction { get; set; }

		/// <summary>Plain: the wheel does not turn by itself.</summary>
		public float rpm { get { return 0f; } }

		/// <summary>host: the ground contact GetGroundHit reports; the wheel is in the air until set.</summary>
		public void SetGroundHit(WheelHit hit)
		{
			m_Hit = hit;
			m_Grounded = true;
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = m_Hit;
			return m_Grounded;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public class Collision
	{
		public Collision() { }

		/// <summary>host: a contact with the given collider.</summary>
		public Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; private set; }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box collider along the ray; one the ray starts inside is not hit, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float t = c.enabled ? c.Hit(origin, dir) : -1f;
				if (t >= 0f && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = t };
			}
			return hitInfo.collider != null;
		}

		/// <summary>The enabled colliders of active objects whose position lies within the radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
		}
	}
}
