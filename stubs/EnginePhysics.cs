// Stand-in for the engine (Unity): camera, colliders, a plain rigidbody and ray casts. Written from the
// game's callers: sphere contacts call OnCollisionEnter on both sides and stop a body at a static collider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		internal virtual Vector3 Center { get { return transform.position; } }
		/// <summary>The closest point of the collider to p (p itself when inside).</summary>
		internal virtual Vector3 ClosestPoint(Vector3 p) { return Center; }
		internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
		internal Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - Center;
			return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
		}
		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - Center;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
			if (distance < 0) distance = -b + Mathf.Sqrt(Mathf.Max(disc, 0));
			return disc >= 0 && distance >= 0;
		}
	}

	/// <summary>Axis-aligned box: rotation is left out.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min = Center - Half, max = Center + Half;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 min = Center - Half, max = Center + Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-8f) {
					if (o < lo || o > hi) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near < 0 ? far : near;
			return near <= far && far >= 0;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Only the collider is filled in. The hit point, normal and distance that Unity's
		/// RaycastHit carries are absent in this stub.
		/// </summary>
		public Collider collider { get; internal set; }
	}

	/// <summary>Velocity, forces and engine gravity; it moves in fixed steps.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 force;
		internal HashSet<Collider> contacts = new HashSet<Collider>();

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode) {
			case ForceMode.Force: force += f / mass; break;
			case ForceMode.Acceleration: force += f; break;
			case ForceMode.Impulse: velocity += f / mass; break;
			case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		internal override Component CloneComponent()
		{
			var r = (Rigidbody)MemberwiseClone();
			r.contacts = new HashSet<Collider>();
			return r;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Colliders() { return Engine.Live().SelectMany(g => g.components.OfType<Collider>()).ToList(); }

		/// <summary>The nearest collider the ray hits.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders()) {
				float d;
				// A collider that encloses the ray's origin counts here as hit at its exit point,
				// since both subclass Raycasts fall back to the far distance. Unity's
				// Physics.Raycast does not detect colliders the ray starts inside.
				if (c.Raycast(ray, out d) && d < best) {
					best = d;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>One fixed step: integrate the bodies, then resolve sphere contacts.</summary>
		internal static void Simulate(float dt)
		{
			List<Collider> colliders = Colliders();
			foreach (Rigidbody rb in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) {
				if (rb.destroyed || rb.isKinematic) { rb.force = Vector3.zero; continue; }
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity += rb.force * dt;
				rb.force = Vector3.zero;
				rb.transform.position += rb.velocity * dt;
			}
			foreach (SphereCollider s in colliders.OfType<SphereCollider>()) {
				Rigidbody rb = s.attachedRigidbody;
				if (rb == null || s.destroyed) continue;
				foreach (Collider other in colliders) {
					if (other.gameObject == s.gameObject || other.destroyed || s.destroyed) continue;
					Vector3 closest = other is SphereCollider os
						? os.Center + (s.Center - os.Center).normalized * os.WorldRadius
						: other.ClosestPoint(s.Center);
					Vector3 away = s.Center - closest;
					bool inside = other is SphereCollider o2 ? (s.Center - o2.Center).magnitude < o2.WorldRadius : away.sqrMagnitude < 1e-12f;
					float gap = inside ? -away.magnitude : away.magnitude;
					bool touching = gap < s.WorldRadius + 0.01f;
					// Separating only drops the contact and sends no OnCollisionExit in this stub.
					// Unity calls OnCollisionExit when two colliders stop touching.
					if (!touching) { rb.contacts.Remove(other); continue; }
					Rigidbody otherBody = other.attachedRigidbody;
					if (otherBody == null || otherBody.isKinematic) {
						Vector3 normal = inside ? -away.normalized : away.normalized;
						if (normal == Vector3.zero) normal = Vector3.up;
						rb.transform.position += normal * (s.WorldRadius - gap);
						float into = Vector3.Dot(rb.velocity, normal);
						if (into < 0) rb.velocity -= normal * into;
					}
					if (rb.contacts.Add(other)) {
						if (otherBody != null) otherBody.contacts.Add(s);
						s.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject, collider = other }, SendMessageOptions.DontRequireReceiver);
						if (!other.destroyed) other.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = s.gameObject, collider = s }, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	/// <summary>Orthographic camera looking along +z; a tk2dCamera's ZoomFactor narrows its view.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 20f;

		public static Camera main {
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>World units per screen pixel.</summary>
		float Scale { get { tk2dCamera zoom = GetComponent<tk2dCamera>(); return orthographicSize / (zoom != null && zoom.ZoomFactor > 0 ? zoom.ZoomFactor : 1f) / (Screen.height / 2f); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = Scale;
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float scale = Scale;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / scale + Screen.width / 2f, local.y / scale + Screen.height / 2f, local.z);
		}

		/// <summary>Whether a point lies in the camera's view.</summary>
		internal bool Sees(Vector3 position)
		{
			Vector3 p = WorldToScreenPoint(position);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}
	}
}
