// Stand-in for the Unity engine's physics and cameras: rigidbodies moved by their velocity and
// turned by steered wheels, axis-aligned box colliders, trigger and collision messages, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// The box ignores rotation and scale and stays axis-aligned in world space, unlike Unity's
		/// box collider.
		/// </summary>
		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
	}

	public class WheelCollider : Collider
	{
		public float steerAngle { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 centerOfMass { get; set; }
	}

	/// <summary>No script reads what it collided with from it.</summary>
	public class Collision { }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> s_contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> Colliders() =>
			Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToList();

		/// <summary>
		/// Bodies move only by their velocity here, with no gravity, mass or push-back on contact,
		/// unlike Unity's physics.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				WheelCollider wheel = body.gameObject.GetComponentsInChildren<WheelCollider>().FirstOrDefault();
				Vector3 v = body.velocity;
				// Steered wheels turn the forward motion sideways.
				if (wheel != null) body.velocity = v = new Vector3(v.z * Mathf.Tan(wheel.steerAngle * Mathf.Deg2Rad), v.y, v.z);
				body.transform.position += v * dt;
			}

			var all = Colliders().Select(c => (box: c, body: c.attachedRigidbody, min: c.min, max: c.max)).ToList();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (var (a, body, min, max) in all.Where(c => c.body != null))
			{
				foreach (var other in all)
				{
					BoxCollider b = other.box;
					if (body == (object)other.body || !Overlap(min, max, other.min, other.max)) continue;
					(BoxCollider, BoxCollider) pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					// Only the Enter messages are sent here; Unity also sends Stay and Exit
					// messages.
					if (!now.Add(pair) || s_contacts.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision());
						b.gameObject.SendMessage("OnCollisionEnter", new Collision());
					}
				}
			}
			s_contacts.Clear();
			s_contacts.UnionWith(now);
		}

		static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
			aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;

		static bool Hit(BoxCollider c, Vector3 origin, Vector3 dir, float maxDistance, out float distance)
		{
			// A ray that starts inside a box hits it at distance 0 here, while Unity's raycasts
			// skip colliders that contain the origin.
			float near = 0, far = maxDistance;
			Vector3 min = c.min, max = c.max;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
				if (Hit(c, origin, dir, maxDistance, out float d)) hits.Add(new RaycastHit { collider = c, distance = d });
			// Hits are sorted nearest first here; Unity gives RaycastAll results in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance, ~0);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		float _aspect = -1;
		public float aspect { get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; } set { _aspect = value; } }

		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

		/// <summary>For an orthographic camera looking along +z, as the GUI camera is.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
			float y = (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
			return new Ray(transform.position + new Vector3(x, y, 0), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (d.y / (2 * orthographicSize) + 0.5f) * Screen.height, d.z);
		}
	}
}
