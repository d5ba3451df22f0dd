// Stand-in for the Unity engine: a plain 2D physics, run at each fixed step (Engine.FixedStep).
// Dynamic bodies fall by gravity and move by their velocity in substeps short enough that a ball
// does not pass through a thin edge; their circles bounce off solid colliders (circle, box,
// polygon, edge chain) by the larger bounciness, without friction. Kinematic bodies move by their
// velocity and are not pushed. Triggers and first contacts send OnTriggerEnter2D/Stay2D/Exit2D and
// OnCollisionEnter2D to both sides.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics2D
	{
		static readonly Vector2 Gravity = new Vector2(0, -9.81f);
		/// <summary>Closing speeds below this do not bounce (Box2D's rule), so a ball comes to rest.</summary>
		const float VelocityThreshold = 1f;
		const float Skin = 0.01f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(), triggering = new HashSet<(Collider2D, Collider2D)>();

#pragma warning disable CA2255 // the engine's own module hooks its physics into the fixed step
		[ModuleInitializer]
		internal static void Hook() { Engine.FixedStep += Step; }

		static void Step(float dt)
		{
			List<Collider2D> all = Engine.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
			var contacts = new Dictionary<(Collider2D, Collider2D), (CircleCollider2D ball, Collider2D other, Vector2 point, Vector2 normal)>();
			foreach (Rigidbody2D rb in all.Select(c => c.attachedRigidbody).Where(r => r != null).Distinct().ToList())
			{
				Transform t = rb.transform;
				if (rb.isKinematic) { t.position += (Vector3)(rb.velocity * dt); continue; }
				rb.velocity += Gravity * rb.gravityScale * dt;
				List<CircleCollider2D> balls = all.OfType<CircleCollider2D>().Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
				float step = balls.Count > 0 ? balls.Min(Radius) * 0.4f : 1f;
				int n = Math.Min(200, Math.Max(1, (int)Math.Ceiling(rb.velocity.magnitude * dt / step)));
				for (int i = 0; i < n; i++)
				{
					t.position += (Vector3)(rb.velocity * (dt / n));
					foreach (CircleCollider2D ball in balls)
						foreach (Collider2D other in all)
						{
							if (other.isTrigger || other.attachedRigidbody == rb || !Touch(ball, other, out Vector2 normal, out float depth, out Vector2 point)) continue;
							Rigidbody2D orb = other.attachedRigidbody;
							bool pushed = orb != null && !orb.isKinematic;
							Vector2 relative = rb.velocity - (orb != null ? orb.velocity : Vector2.zero);
							var key = Key(ball, other);
							if (!contacts.ContainsKey(key)) contacts[key] = (ball, other, point, normal);
							if (depth <= 0) continue;
							float im = 1f / rb.mass, om = pushed ? 1f / orb.mass : 0f;
							t.position += (Vector3)(normal * (depth * im / (im + om)));
							if (pushed) orb.transform.position -= (Vector3)(normal * (depth * om / (im + om)));
							float vn = Vector2.Dot(relative, normal);
							if (vn >= 0) continue;
							float e = -vn < VelocityThreshold ? 0f : Math.Max(Bounciness(ball), Bounciness(other));
							Vector2 j = normal * (-(1 + e) * vn / (im + om));
							rb.velocity += j * im;
							if (pushed) orb.velocity -= j * om;
						}
				}
			}
			foreach (var c in contacts)
				if (!touching.Contains(c.Key))
				{
					Collide(c.Value.ball, c.Value.other, c.Value.point, c.Value.normal);
					Collide(c.Value.other, c.Value.ball, c.Value.point, -c.Value.normal);
				}
			touching = new HashSet<(Collider2D, Collider2D)>(contacts.Keys);

			var inside = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in all.Where(c => c.attachedRigidbody != null))
				foreach (Collider2D b in all)
					if ((a.isTrigger || b.isTrigger) && b.attachedRigidbody != a.attachedRigidbody && Overlap(a, b)) inside.Add(Key(a, b));
			foreach (var k in inside)
			{
				string message = triggering.Contains(k) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(k.Item1, message, k.Item2);
				Send(k.Item2, message, k.Item1);
			}
			foreach (var k in triggering.Where(k => !inside.Contains(k)))
			{
				Send(k.Item1, "OnTriggerExit2D", k.Item2);
				Send(k.Item2, "OnTriggerExit2D", k.Item1);
			}
			triggering = inside;
		}

		static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
		{
			return RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			float depth = 0;
			bool near = a is CircleCollider2D ca ? Touch(ca, b, out _, out depth, out _) : b is CircleCollider2D cb && Touch(cb, a, out _, out depth, out _);
			return near && depth > 0;
		}

		static float Bounciness(Collider2D c) { return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f; }

		static Vector2 Center(Collider2D c) { return c.transform.TransformPoint(c.offset); }
		static float Radius(CircleCollider2D c)
		{
			Vector3 s = c.transform.lossyScale;
			return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}

		/// <summary>
		/// Whether a circle touches a collider (within a skin): the normal points from the collider
		/// to the circle, depth is the overlap, point lies on the collider's surface.
		/// </summary>
		static bool Touch(CircleCollider2D c, Collider2D other, out Vector2 normal, out float depth, out Vector2 point)
		{
			Vector2 p = Center(c);
			float r = Radius(c);
			if (other is CircleCollider2D oc)
			{
				Vector2 o = Center(oc);
				float d = (p - o).magnitude;
				normal = d > 1e-6f ? (p - o) / d : Vector2.up;
				point = o + normal * Radius(oc);
				depth = r + Radius(oc) - d;
				return depth > -Skin;
			}
			Vector2[] pts = Outline(other, out bool closed);
			point = pts[0];
			float best = float.MaxValue;
			int count = closed ? pts.Length : pts.Length - 1;
			for (int i = 0; i < count; i++)
			{
				Vector2 a = pts[i], b = pts[(i + 1) % pts.Length], ab = b - a;
				float k = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
				Vector2 q = a + ab * k;
				if ((p - q).sqrMagnitude < best) { best = (p - q).sqrMagnitude; point = q; }
			}
			float dist = (float)Math.Sqrt(best);
			bool within = closed && Contains(pts, p);
			normal = dist > 1e-6f ? (within ? point - p : p - point) / dist : Vector2.up;
			depth = within ? r + dist : r - dist;
			return depth > -Skin;
		}

		/// <summary>The world corners of a box or polygon (closed) or the points of an edge chain.</summary>
		static Vector2[] Outline(Collider2D c, out bool closed)
		{
			closed = !(c is EdgeCollider2D);
			Vector2[] local;
			if (c is BoxCollider2D box)
			{
				Vector2 h = box.size / 2;
				local = new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
			}
			else local = c is EdgeCollider2D edge ? edge.points : ((PolygonCollider2D)c).points;
			return local.Select(v => (Vector2)c.transform.TransformPoint(v + c.offset)).ToArray();
		}

		static bool Contains(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static void Collide(Collider2D self, Collider2D other, Vector2 point, Vector2 normal)
		{
			Send(self, "OnCollisionEnter2D", new Collision2D
			{
				collider = other, rigidbody = other.attachedRigidbody,
				contacts = new[] { new ContactPoint2D { point = point, normal = normal } },
			});
		}

		/// <summary>A physics message to every script on the collider's object, while the object is active.</summary>
		static void Send(Collider2D c, string message, object arg)
		{
			if (c == null || !c.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(mb, message, arg);
		}
	}
}
