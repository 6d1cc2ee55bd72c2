// Stand-in of the Unity engine (not Unity's code): a plain 2D physics. Bodies are integrated each
// fixed step, joints and solid contacts are solved on positions, circle and box colliders follow
// their transforms, and new contacts send OnCollisionEnter2D / OnTriggerEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, freezeRotation;
		public Vector2 velocity;
		public float angularVelocity;
		internal Vector2 force;
		internal float torque;

		public Vector2 position { get { return transform.position; } set { transform.position = value; } }
		public float rotation { get { return transform.eulerAngles.z; } set { MoveRotation(value); } }
		public void MoveRotation(float angle) { transform.rotation = Quaternion.Euler(0, 0, angle); }

		public void AddForce(Vector2 amount, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += amount / mass;
			else force += amount;
		}

		public void AddTorque(float amount, ForceMode2D mode = ForceMode2D.Force)
		{
			// An angular impulse is divided by mass in this stub, while Unity divides it by the
			// body's rotational inertia.
			if (mode == ForceMode2D.Impulse) angularVelocity += amount / mass;
			else torque += amount;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		static int lastId;
		internal readonly int id = ++lastId;
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 center { get { return transform.TransformPoint(offset); } }
		internal float scale { get { var s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal float angle { get { return transform.eulerAngles.z * Mathf.Deg2Rad; } }
		internal abstract float boundingRadius { get; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float boundingRadius { get { return radius * scale; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal Vector2 halfSize { get { var s = transform.lossyScale; return new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y)) / 2; } }
		internal override float boundingRadius { get { return halfSize.magnitude; } }
	}

	public abstract class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		internal virtual float length { get { return 0; } }
		internal virtual bool onlyPulls { get { return false; } }
	}

	public class DistanceJoint2D : Joint2D
	{
		public float distance = 1;
		/// <summary>
		/// autoConfigureDistance is never read here, so distance keeps whatever is set, 1 by
		/// default; in Unity, when it is true, the distance is taken from the bodies' positions.
		/// </summary>
		public bool autoConfigureDistance = true, maxDistanceOnly;
		public DistanceJoint2D() { autoConfigureConnectedAnchor = false; }
		internal override float length { get { return distance; } }
		internal override bool onlyPulls { get { return maxDistanceOnly; } }
	}

	public class HingeJoint2D : Joint2D { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance, fraction;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		/// <summary>
		/// Only the two colliders are carried in this stub, while Unity's Collision2D also gives
		/// the contact points and the relative velocity.
		/// </summary>
		public Collider2D collider, otherCollider;
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		public const int AllLayers = -1;
		public const int DefaultRaycastLayers = -5;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
		internal static void Reset() { Array.Clear(ignored, 0, ignored.Length); contacts.Clear(); }

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return EngineHost.objects.Where(g => ((1 << g.layer) & layerMask) != 0 && g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach (var c in Colliders(layerMask))
			{
				if (Cast(c, origin, direction, out var hit) && hit.distance <= distance && hit.distance < best.distance) best = hit;
			}
			if (best.collider == null) return new RaycastHit2D();
			best.fraction = float.IsInfinity(distance) ? 0 : best.distance / distance;
			return best;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var probe = new Shape { center = point, radius = radius };
			return Colliders(layerMask).FirstOrDefault(c => Overlap(probe, Shape.Of(c, Vector2.zero), out _, out _));
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
		{
			var probe = new Shape { center = point, half = size / 2, angle = angle * Mathf.Deg2Rad, box = true };
			return Colliders(layerMask).FirstOrDefault(c => Overlap(probe, Shape.Of(c, Vector2.zero), out _, out _));
		}

		struct Shape
		{
			public Vector2 center, half;
			public float radius, angle;
			public bool box;
			public Vector2 u { get { return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)); } }
			public Vector2 v { get { return new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)); } }

			public static Shape Of(Collider2D c, Vector2 shift)
			{
				var shape = new Shape { center = c.center + shift, angle = c.angle };
				if (c is BoxCollider2D b) { shape.box = true; shape.half = b.halfSize; }
				else shape.radius = c.boundingRadius;
				return shape;
			}

			public Shape Inflated(float by) { var s = this; s.radius += by; s.half += new Vector2(by, by); return s; }

			public Vector2 ToLocal(Vector2 p) { var d = p - center; return new Vector2(Vector2.Dot(d, u), Vector2.Dot(d, v)); }
		}

		// Whether two shapes overlap, with the normal from a to b and the depth to push them apart.
		static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth)
		{
			normal = new Vector2(1, 0);
			depth = 0;
			if (!a.box && !b.box)
			{
				var d = b.center - a.center;
				float distance = d.magnitude;
				depth = a.radius + b.radius - distance;
				if (distance > 1e-6f) normal = d / distance;
				return depth > 0;
			}
			if (a.box && !b.box)
			{
				var p = a.ToLocal(b.center);
				var q = new Vector2(Mathf.Clamp(p.x, -a.half.x, a.half.x), Mathf.Clamp(p.y, -a.half.y, a.half.y));
				if (p == q)
				{
					float dx = a.half.x - Mathf.Abs(p.x), dy = a.half.y - Mathf.Abs(p.y);
					normal = dx < dy ? a.u * Mathf.Sign(p.x) : a.v * Mathf.Sign(p.y);
					depth = b.radius + Mathf.Min(dx, dy);
					return true;
				}
				var local = p - q;
				depth = b.radius - local.magnitude;
				local = local.normalized;
				normal = a.u * local.x + a.v * local.y;
				return depth > 0;
			}
			if (!a.box)
			{
				bool hit = Overlap(b, a, out normal, out depth);
				normal = -normal;
				return hit;
			}
			depth = float.PositiveInfinity;
			var between = b.center - a.center;
			foreach (var axis in new[] { a.u, a.v, b.u, b.v })
			{
				float ra = a.half.x * Mathf.Abs(Vector2.Dot(a.u, axis)) + a.half.y * Mathf.Abs(Vector2.Dot(a.v, axis));
				float rb = b.half.x * Mathf.Abs(Vector2.Dot(b.u, axis)) + b.half.y * Mathf.Abs(Vector2.Dot(b.v, axis));
				float projection = Vector2.Dot(between, axis);
				float overlap = ra + rb - Mathf.Abs(projection);
				if (overlap <= 0) return false;
				if (overlap < depth) { depth = overlap; normal = axis * Mathf.Sign(projection); }
			}
			return true;
		}

		// A ray against one collider; a ray starting inside it hits it where it starts.
		static bool Cast(Collider2D c, Vector2 origin, Vector2 direction, out RaycastHit2D hit)
		{
			var shape = Shape.Of(c, Vector2.zero);
			hit = new RaycastHit2D { collider = c, point = origin, normal = -direction };
			if (!shape.box)
			{
				var m = origin - shape.center;
				float b = Vector2.Dot(m, direction), cc = m.sqrMagnitude - shape.radius * shape.radius;
				if (cc <= 0) return true;
				float discriminant = b * b - cc;
				if (b > 0 || discriminant < 0) return false;
				hit.distance = -b - Mathf.Sqrt(discriminant);
				hit.point = origin + direction * hit.distance;
				hit.normal = (hit.point - shape.center).normalized;
				return true;
			}
			var o = shape.ToLocal(origin);
			var d = new Vector2(Vector2.Dot(direction, shape.u), Vector2.Dot(direction, shape.v));
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			var localNormal = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, h = axis == 0 ? shape.half.x : shape.half.y;
				if (Mathf.Abs(da) < 1e-8f)
				{
					if (Mathf.Abs(oa) > h) return false;
					continue;
				}
				float t1 = (-h - oa) / da, t2 = (h - oa) / da;
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; localNormal = axis == 0 ? new Vector2(-Mathf.Sign(da), 0) : new Vector2(0, -Mathf.Sign(da)); }
				far = Mathf.Min(far, t2);
			}
			if (near > far || far < 0) return false;
			if (near <= 0) return true;
			hit.distance = near;
			hit.point = origin + direction * near;
			hit.normal = shape.u * localNormal.x + shape.v * localNormal.y;
			return true;
		}

		static float InverseMass(Rigidbody2D body) { return body == null || body.isKinematic || !body.gameObject.activeInHierarchy ? 0 : 1 / body.mass; }

		static Vector2 Anchor(Rigidbody2D body, Vector2 anchor, Dictionary<Rigidbody2D, Vector2> positions)
		{
			var world = body.transform.rotation * Vector3.Scale(body.transform.lossyScale, anchor);
			return positions[body] + (Vector2)world;
		}

		internal static void Simulate(float dt)
		{
			var bodies = EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList();
			var start = bodies.ToDictionary(b => b, b => b.position);
			var predicted = new Dictionary<Rigidbody2D, Vector2>();
			// No gravity is applied to any body in this stub, unlike Unity, where each dynamic
			// body is pulled by Physics2D.gravity times its gravityScale.
			foreach (var b in bodies)
			{
				if (!b.isKinematic)
				{
					b.velocity += b.force / b.mass * dt;
					// Torque is also divided by mass here, not by the rotational inertia that
					// Unity uses.
					b.angularVelocity += b.torque / b.mass * dt;
					b.velocity *= 1 / (1 + b.drag * dt);
					b.angularVelocity *= 1 / (1 + b.angularDrag * dt);
				}
				b.force = Vector2.zero;
				b.torque = 0;
				if (b.freezeRotation) b.angularVelocity = 0;
				predicted[b] = start[b] + b.velocity * dt;
				if (b.angularVelocity != 0) b.rotation += b.angularVelocity * dt;
			}

			var joints = bodies.SelectMany(b => b.GetComponents<Joint2D>()).Where(j => j.enabled
				&& (j.connectedBody == null || predicted.ContainsKey(j.connectedBody))).ToList();
			foreach (var j in joints.Where(j => j.autoConfigureConnectedAnchor && j.connectedBody != null))
			{
				var worldAnchor = Anchor(j.GetComponent<Rigidbody2D>(), j.anchor, predicted);
				j.connectedAnchor = j.connectedBody.transform.InverseTransformPoint(worldAnchor);
				j.autoConfigureConnectedAnchor = false;
			}
			for (int iteration = 0; iteration < 10; iteration++)
			{
				foreach (var j in joints)
				{
					var a = j.GetComponent<Rigidbody2D>();
					var pa = Anchor(a, j.anchor, predicted);
					var pb = j.connectedBody == null ? j.connectedAnchor : Anchor(j.connectedBody, j.connectedAnchor, predicted);
					var delta = pb - pa;
					float length = delta.magnitude, error = length - j.length;
					float wa = InverseMass(a), wb = InverseMass(j.connectedBody);
					if (length < 1e-6f || Mathf.Abs(error) < 1e-5f || wa + wb == 0 || (j.onlyPulls && error < 0)) continue;
					var correction = delta / length * error / (wa + wb);
					predicted[a] += correction * wa;
					if (j.connectedBody != null) predicted[j.connectedBody] -= correction * wb;
				}
			}

			foreach (var b in bodies.Where(b => !b.isKinematic)) b.velocity = (predicted[b] - start[b]) / dt;

			var colliders = Colliders(AllLayers).Select(c =>
			{
				var body = c.attachedRigidbody;
				var shift = body == null || !predicted.ContainsKey(body) ? Vector2.zero : predicted[body] - start[body];
				return (c, body, shape: Shape.Of(c, shift), radius: c.boundingRadius, layer: c.gameObject.layer);
			}).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				var (ca, ba, sa, ra, la) = colliders[i];
				for (int k = i + 1; k < colliders.Count; k++)
				{
					var (cb, bb, sb, rb, lb) = colliders[k];
					if (ba == bb || ignored[la, lb]) continue;
					float reach = ra + rb;
					if ((sa.center - sb.center).sqrMagnitude > reach * reach) continue;
					bool solid = !ca.isTrigger && !cb.isTrigger;
					if (solid && InverseMass(ba) + InverseMass(bb) == 0) continue;
					var pair = ca.id < cb.id ? (ca, cb) : (cb, ca);
					// A contact lasts while the shapes stay within a small distance (Unity's contact offset).
					float slop = contacts.Contains(pair) ? 0.05f : 0;
					if (!Overlap(sa.Inflated(slop), sb, out var normal, out var depth)) continue;
					depth -= slop;
					now.Add(pair);
					if (!contacts.Contains(pair)) entered.Add(pair);
					if (!solid || depth <= 0) continue;
					float wa = InverseMass(ba), wb = InverseMass(bb);
					var push = normal * depth / (wa + wb);
					var closing = Vector2.Dot((bb == null ? Vector2.zero : bb.velocity) - (ba == null ? Vector2.zero : ba.velocity), normal);
					var impulse = normal * Mathf.Min(closing, 0) / (wa + wb);
					if (wa > 0) { predicted[ba] -= push * wa; ba.velocity += impulse * wa; }
					if (wb > 0) { predicted[bb] += push * wb; bb.velocity -= impulse * wb; }
				}
			}

			foreach (var b in bodies.OrderBy(b => Depth(b.transform))) b.position = predicted[b];
			contacts = now;
			// Only enter messages are sent; unlike Unity, this stub never sends OnCollisionStay2D,
			// OnCollisionExit2D, OnTriggerStay2D or OnTriggerExit2D.
			foreach (var (a, b) in entered)
			{
				if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Notify(a, "OnTriggerEnter2D", b);
					Notify(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Notify(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
					Notify(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
				}
			}
		}

		static void Notify(Collider2D target, string message, object argument)
		{
			if (!target.gameObject.activeInHierarchy) return;
			EngineHost.SendMessage(target.gameObject, message, argument);
			var body = target.attachedRigidbody;
			if (body != null && body.gameObject != target.gameObject) EngineHost.SendMessage(body.gameObject, message, argument);
		}

		static int Depth(Transform t) { return t.parent == null ? 0 : 1 + Depth(t.parent); }
	}
}
