// Stand-in for Unity's physics, kept plain: every collider is an axis-aligned box (the object's position plus
// center, size times the object's scale). Rigidbodies fall and move by their velocity; a new overlap where one
// side has a Rigidbody or CharacterController sends OnTriggerEnter or OnCollisionEnter to both objects, and the
// end of a trigger overlap OnTriggerExit. Raycasts test the non-trigger boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal virtual Vector3 Size => size;
		/// <summary>
		/// Unlike Unity's boxes, which turn with the object, this box never rotates: only the
		/// position and the scale place it.
		/// </summary>
		internal Vector3 Min => transform.position + Vector3.Scale(center, transform.scale) - Half;
		internal Vector3 Max => transform.position + Vector3.Scale(center, transform.scale) + Half;
		Vector3 Half { get { var s = Vector3.Scale(Size, transform.scale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; } }
		/// <summary>
		/// Wheel colliders take no part in contacts or raycasts here and hold nothing up, unlike
		/// Unity's, whose suspension carries the body.
		/// </summary>
		internal bool Solid => enabled && !destroyed && this is not WheelCollider && gameObject.activeInHierarchy;
		internal bool HasBody => (bool)gameObject.GetComponent<Rigidbody>() || (bool)gameObject.GetComponent<CharacterController>();

		internal bool Overlaps(Collider o)
		{
			Vector3 min = Min, max = Max, oMin = o.Min, oMax = o.Max;
			return min.x <= oMax.x && max.x >= oMin.x && min.y <= oMax.y && max.y >= oMin.y && min.z <= oMax.z && max.z >= oMin.z;
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		/// <summary>With mass 1, a force changes the velocity by force times the frame time.</summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
	}

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public bool isGrounded { get; private set; }
		internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);

		/// <summary>Moves, stopping on a non-trigger box below; sends OnControllerColliderHit for that box and any other it touches.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 oldMin = Min;
			transform.position = transform.position + motion;
			isGrounded = false;
			Collider ground = null;
			// Unlike Unity, where the controller is blocked by walls, sideways and upward motion
			// passes through any box here; boxes that are touched only get
			// OnControllerColliderHit.
			var others = Physics.Colliders().Where(c => !c.isTrigger && c.transform.root != transform.root).ToList();
			if (motion.y < 0)
			{
				Vector3 min = Min, max = Max;
				foreach (var c in others)
				{
					Vector3 cMin = c.Min, cMax = c.Max;
					if (cMax.y <= oldMin.y + 1e-4f && cMax.y >= min.y && min.x <= cMax.x && max.x >= cMin.x && min.z <= cMax.z && max.z >= cMin.z
						&& (ground is null || cMax.y > ground.Max.y))
						ground = c;
				}
				if (ground != null)
				{
					transform.position = transform.position + new Vector3(0, ground.Max.y - min.y, 0);
					isGrounded = true;
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(ground, transform.position), SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (var c in others.Where(c => c != ground && Overlaps(c)))
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(c, transform.position), SendMessageOptions.DontRequireReceiver);
		}
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, steerAngle, rpm;
		internal Vector3 lastPosition;
		internal bool moved;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Vector3 wheel = transform.TransformPoint(center);
			if (!Physics.Raycast(wheel, -transform.up, out RaycastHit ground, suspensionDistance + radius)) return false;
			hit.point = ground.point;
			hit.collider = ground.collider;
			hit.sidewaysSlip = Vector3.Dot(velocity, transform.rotation * Vector3.right);
			return true;
		}

		internal Vector3 velocity;

		/// <summary>A wheel on the ground turns with the speed it moves forward.</summary>
		internal void Step()
		{
			Vector3 now = transform.position;
			velocity = moved ? (now - lastPosition) / Time.deltaTime : Vector3.zero;
			lastPosition = now;
			moved = true;
			if (GetGroundHit(out _)) rpm = Vector3.Dot(velocity, transform.forward) / (2 * (float)Math.PI * radius) * 60;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
		public float sidewaysSlip;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public class Collision
	{
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		internal Collision(Collider other) { collider = other; }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
		public GameObject gameObject => collider.gameObject;
		internal ControllerColliderHit(Collider other, Vector3 point) { collider = other; this.point = point; }
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset() => touching.Clear();
		internal static IEnumerable<Collider> Colliders() => Host.scene.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Solid).ToList();

		internal static void Step()
		{
			var colliders = Colliders().ToList();
			foreach (var body in Host.scene.SelectMany(g => g.components).OfType<Rigidbody>().Where(b => !b.destroyed && !b.isKinematic && b.gameObject.activeInHierarchy).ToList())
			{
				if (body.useGravity) body.velocity = body.velocity + gravity * Time.deltaTime;
				Vector3 move = body.velocity * Time.deltaTime;
				// Fast bodies move in steps of at most a quarter unit, stopping at the first new solid contact.
				int steps = Math.Max(1, (int)Math.Ceiling(move.magnitude / 0.25f));
				var own = colliders.Where(c => c.gameObject == body.gameObject).ToList();
				for (int i = 0; i < steps; i++)
				{
					body.transform.position = body.transform.position + move / steps;
					// The body skips the rest of this frame's move at a new solid contact, but its
					// velocity is left unchanged, unlike Unity's solver, which pushes the bodies
					// apart and changes their velocity.
					if (own.Any(c => colliders.Any(o => !o.isTrigger && !c.isTrigger && o.transform.root != c.transform.root && !touching.ContainsKey(Key(c, o)) && c.Overlaps(o)))) break;
				}
			}
			foreach (var wheel in Host.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<WheelCollider>().ToList()) wheel.Step();
			colliders = Colliders().ToList();

			var now = new Dictionary<(Collider, Collider), bool>();
			foreach (var a in colliders.Where(c => c.HasBody))
				foreach (var b in colliders)
					if (a != b && a.transform.root != b.transform.root && !now.ContainsKey(Key(a, b)) && a.Overlaps(b))
						now[Key(a, b)] = a.isTrigger || b.isTrigger;
			foreach (var pair in now.Where(p => !touching.ContainsKey(p.Key)).ToList())
			{
				var (a, b) = pair.Key;
				if (pair.Value) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
				else { Send(a, "OnCollisionEnter", new Collision(b)); Send(b, "OnCollisionEnter", new Collision(a)); }
			}
			foreach (var pair in touching.Where(p => p.Value && !now.ContainsKey(p.Key)))
			{
				var (a, b) = pair.Key;
				if (a.Solid && b.Solid) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
			}
			touching = now;
		}

		static (Collider, Collider) Key(Collider a, Collider b) => a.id < b.id ? (a, b) : (b, a);

		static void Send(Collider to, string message, object other)
		{
			if (!to.destroyed && !to.gameObject.destroyed) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

		/// <summary>The nearest non-trigger box along the ray; boxes that hold the origin are not hit, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			// Trigger boxes are never hit here, while Unity hits them unless
			// Physics.queriesHitTriggers is turned off.
			foreach (var c in Colliders().Where(c => !c.isTrigger))
			{
				Vector3 min = c.Min, max = c.Max;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
					float v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) (t1, t2) = (t2, t1);
					enter = Math.Max(enter, t1);
					exit = Math.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || enter < 0 || enter > best) continue;
				best = enter;
				hitInfo = new RaycastHit { point = origin + d * enter, distance = enter, collider = c };
			}
			return hitInfo.collider is not null;
		}
	}
}
