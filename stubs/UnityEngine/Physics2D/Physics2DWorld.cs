// Stand-in for Unity's 2D physics world (Unity engine, Box2D inside): steps bodies, stops them on boxes, sends the collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
	// Plain box physics: every collider is its world-space axis-aligned box; bodies only translate.
	internal static class Physics2DWorld
	{
		// A body counts as touching another collider within this gap (Unity's default contact offset).
		private const float ContactGap = 0.01f;
		// Triggers report touching boxes as overlapping, as Box2D's sensors do.
		private const float TriggerGap = 0.0001f;
		private const float DefaultFriction = 0.4f;
		private const int MaxResolveIterations = 12;
		private const int MaxSubsteps = 16;

		private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
		private static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
		private static readonly HashSet<Object> s_Registered = new HashSet<Object>();
		private static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

		private sealed class Shape
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public Vector2 min;
			public Vector2 max;
		}

		private sealed class Contact
		{
			public Collider2D a;
			public Collider2D b;
			public Rigidbody2D bodyA;
			public Rigidbody2D bodyB;
			public bool trigger;
			// Velocity of b relative to a when they met.
			public Vector2 impactVelocity;
		}

		// Step state, rebuilt every step.
		private static readonly List<Shape> s_Shapes = new List<Shape>();
		private static readonly Dictionary<Rigidbody2D, List<Shape>> s_ShapesOfBody = new Dictionary<Rigidbody2D, List<Shape>>();
		private static readonly Dictionary<long, Vector2> s_Impacts = new Dictionary<long, Vector2>();
		private static readonly List<Shape> s_Candidates = new List<Shape>();

		internal static void Reset()
		{
			s_Colliders.Clear();
			s_Bodies.Clear();
			s_Registered.Clear();
			s_Contacts = new Dictionary<long, Contact>();
			s_Shapes.Clear();
			s_ShapesOfBody.Clear();
			s_Impacts.Clear();
		}

		internal static void Register(Collider2D collider)
		{
			if (s_Registered.Add(collider)) s_Colliders.Add(collider);
		}

		internal static void Unregister(Collider2D collider)
		{
			if (s_Registered.Remove(collider)) s_Colliders.Remove(collider);
		}

		internal static void Register(Rigidbody2D body)
		{
			if (s_Registered.Add(body)) s_Bodies.Add(body);
		}

		internal static void Unregister(Rigidbody2D body)
		{
			if (s_Registered.Remove(body)) s_Bodies.Remove(body);
		}

		// ---- helpers ------------------------------------------------------------------------------

		internal static bool IsLive(Collider2D c)
		{
			return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		private static bool IsLive(Rigidbody2D b)
		{
			return b != null && b.gameObject != null && b.gameObject.activeInHierarchy;
		}

		// The nearest live Rigidbody2D on the collider's object or above it.
		internal static Rigidbody2D FindBody(Collider2D collider)
		{
			if (collider == null || collider.gameObject == null) return null;
			for (Transform t = collider.transform; t != null; t = t.parent)
			{
				Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}

		// Centre and size of the box around all of a body's colliders (its transform's position if it has none).
		internal static void GetBodyBox(Rigidbody2D body, out Vector2 center, out Vector2 size)
		{
			bool any = false;
			Vector2 min = Vector2.zero, max = Vector2.zero;
			foreach (Collider2D c in body.gameObject.GetComponentsInChildren<Collider2D>())
			{
				if (FindBody(c) != body) continue;
				Vector2 cmin, cmax;
				c.GetWorldBox(out cmin, out cmax);
				if (!any) { min = cmin; max = cmax; any = true; }
				else { min = Vector2.Min(min, cmin); max = Vector2.Max(max, cmax); }
			}
			if (!any)
			{
				center = body.transform.position;
				size = Vector2.zero;
				return;
			}
			center = (min + max) * 0.5f;
			size = max - min;
		}

		private static long PairKey(Collider2D a, Collider2D b)
		{
			int ia = a.GetInstanceID(), ib = b.GetInstanceID();
			if (ia > ib) { int t = ia; ia = ib; ib = t; }
			return ((long)ia << 32) | (uint)ib;
		}

		private static float Friction(Collider2D c)
		{
			PhysicsMaterial2D m = c.sharedMaterial;
			return m != null ? m.friction : DefaultFriction;
		}

		// Overlap of two boxes along each axis (negative = gap).
		private static Vector2 Overlap(Shape a, Shape b)
		{
			return new Vector2(
				Mathf.Min(a.max.x - b.min.x, b.max.x - a.min.x),
				Mathf.Min(a.max.y - b.min.y, b.max.y - a.min.y));
		}

		// ---- queries ------------------------------------------------------------------------------

		// Live colliders with their current world boxes, for raycasts and casts.
		internal static List<KeyValuePair<Collider2D, Rect>> QueryShapes(int layerMask)
		{
			List<KeyValuePair<Collider2D, Rect>> result = new List<KeyValuePair<Collider2D, Rect>>();
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider2D c = s_Colliders[i];
				if (!IsLive(c)) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector2 min, max;
				c.GetWorldBox(out min, out max);
				result.Add(new KeyValuePair<Collider2D, Rect>(c, Rect.MinMaxRect(min.x, min.y, max.x, max.y)));
			}
			return result;
		}

		// ---- stepping -----------------------------------------------------------------------------

		internal static void Step(float dt)
		{
			if (dt <= 0f) return;

			s_Colliders.RemoveAll(c => c == null && s_Registered.Remove(c));
			s_Bodies.RemoveAll(b => b == null && s_Registered.Remove(b));
			s_Impacts.Clear();

			_BuildShapes();
			_MoveKinematicBodies(dt);
			_MoveDynamicBodies(dt);
			_UpdateContacts();
		}

		private static void _BuildShapes()
		{
			s_Shapes.Clear();
			s_ShapesOfBody.Clear();
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider2D c = s_Colliders[i];
				if (!IsLive(c)) continue;
				Shape shape = new Shape();
				shape.collider = c;
				Rigidbody2D body = FindBody(c);
				shape.body = IsLive(body) ? body : null;
				c.GetWorldBox(out shape.min, out shape.max);
				s_Shapes.Add(shape);
				if (shape.body != null)
				{
					List<Shape> list;
					if (!s_ShapesOfBody.TryGetValue(shape.body, out list))
					{
						list = new List<Shape>();
						s_ShapesOfBody.Add(shape.body, list);
					}
					list.Add(shape);
				}
			}
		}

		private static List<Shape> _ShapesOf(Rigidbody2D body)
		{
			List<Shape> list;
			return s_ShapesOfBody.TryGetValue(body, out list) ? list : null;
		}

		private static void _Translate(Rigidbody2D body, Vector2 delta)
		{
			if (delta.x == 0f && delta.y == 0f) return;
			Transform t = body.transform;
			t.position = t.position + new Vector3(delta.x, delta.y, 0f);
			List<Shape> shapes = _ShapesOf(body);
			if (shapes == null) return;
			for (int i = 0; i < shapes.Count; i++)
			{
				shapes[i].min += delta;
				shapes[i].max += delta;
				shapes[i].collider.KeepBox(shapes[i].min, shapes[i].max);
			}
		}

		private static void _MoveKinematicBodies(float dt)
		{
			for (int i = 0; i < s_Bodies.Count; i++)
			{
				Rigidbody2D body = s_Bodies[i];
				if (!IsLive(body) || !body.isKinematic) continue;
				body.m_Force = Vector2.zero;
				_Translate(body, body.velocity * dt);
			}
		}

		private static void _MoveDynamicBodies(float dt)
		{
			// Lowest bodies first, so that a stack settles from the bottom up.
			List<KeyValuePair<float, Rigidbody2D>> order = new List<KeyValuePair<float, Rigidbody2D>>();
			for (int i = 0; i < s_Bodies.Count; i++)
			{
				Rigidbody2D body = s_Bodies[i];
				if (!IsLive(body) || body.isKinematic) continue;
				float bottom = body.transform.position.y;
				List<Shape> shapes = _ShapesOf(body);
				if (shapes != null)
				{
					for (int j = 0; j < shapes.Count; j++)
						bottom = j == 0 ? shapes[j].min.y : Mathf.Min(bottom, shapes[j].min.y);
				}
				order.Add(new KeyValuePair<float, Rigidbody2D>(bottom, body));
			}
			order.Sort((p, q) => p.Key.CompareTo(q.Key));

			Vector2 gravity = Physics2D.gravity;
			for (int i = 0; i < order.Count; i++)
			{
				Rigidbody2D body = order[i].Value;
				Vector2 v = body.velocity;
				v += (gravity * body.gravityScale + body.m_Force / body.mass) * dt;
				body.m_Force = Vector2.zero;
				body.velocity = v;

				List<Shape> shapes = _ShapesOf(body);
				Vector2 move = v * dt;
				int steps = 1;
				if (shapes != null)
				{
					float smallest = float.MaxValue;
					for (int j = 0; j < shapes.Count; j++)
					{
						if (shapes[j].collider.isTrigger) continue;
						Vector2 size = shapes[j].max - shapes[j].min;
						smallest = Mathf.Min(smallest, Mathf.Min(size.x, size.y));
					}
					if (smallest < float.MaxValue && smallest > 0f)
						steps = Mathf.Clamp(Mathf.CeilToInt(move.magnitude / (0.25f * smallest)), 1, MaxSubsteps);
				}
				for (int s = 0; s < steps; s++)
				{
					_Translate(body, body.velocity * (dt / steps));
					if (shapes != null) _Resolve(body, shapes);
				}
			}
		}

		// Pushes the body out of every solid collider it overlaps, deepest first, along the smaller overlap axis.
		private static void _Resolve(Rigidbody2D body, List<Shape> shapes)
		{
			// Candidates: solid colliders of others near the body (a push never exceeds the body's size).
			bool any = false;
			Vector2 near = Vector2.zero, far = Vector2.zero;
			for (int i = 0; i < shapes.Count; i++)
			{
				if (shapes[i].collider.isTrigger) continue;
				if (!any) { near = shapes[i].min; far = shapes[i].max; any = true; }
				else { near = Vector2.Min(near, shapes[i].min); far = Vector2.Max(far, shapes[i].max); }
			}
			if (!any) return;
			Vector2 margin = (far - near) + new Vector2(0.1f, 0.1f);
			near -= margin;
			far += margin;
			s_Candidates.Clear();
			for (int j = 0; j < s_Shapes.Count; j++)
			{
				Shape other = s_Shapes[j];
				if (other.body == body || other.collider.isTrigger) continue;
				if (other.max.x < near.x || other.min.x > far.x || other.max.y < near.y || other.min.y > far.y) continue;
				s_Candidates.Add(other);
			}
			if (s_Candidates.Count == 0) return;

			for (int iteration = 0; iteration < MaxResolveIterations; iteration++)
			{
				Shape bestOwn = null, bestOther = null;
				float bestDepth = 0f;
				Vector2 bestOverlap = Vector2.zero;
				for (int i = 0; i < shapes.Count; i++)
				{
					Shape own = shapes[i];
					if (own.collider.isTrigger) continue;
					for (int j = 0; j < s_Candidates.Count; j++)
					{
						Shape other = s_Candidates[j];
						Vector2 o = Overlap(own, other);
						if (o.x <= 1e-6f || o.y <= 1e-6f) continue;
						float depth = Mathf.Min(o.x, o.y);
						if (depth > bestDepth)
						{
							bestDepth = depth;
							bestOwn = own;
							bestOther = other;
							bestOverlap = o;
						}
					}
				}
				if (bestOwn == null) return;

				Vector2 normal;
				if (bestOverlap.x < bestOverlap.y)
				{
					float ownCenter = (bestOwn.min.x + bestOwn.max.x) * 0.5f;
					float otherCenter = (bestOther.min.x + bestOther.max.x) * 0.5f;
					normal = new Vector2(ownCenter < otherCenter ? -1f : 1f, 0f);
				}
				else
				{
					float ownCenter = (bestOwn.min.y + bestOwn.max.y) * 0.5f;
					float otherCenter = (bestOther.min.y + bestOther.max.y) * 0.5f;
					normal = new Vector2(0f, ownCenter < otherCenter ? -1f : 1f);
				}
				_Translate(body, normal * bestDepth);

				// Velocity: take away the part that goes into the other side, rub off some sideways speed.
				Vector2 otherVelocity = bestOther.body != null ? bestOther.body.velocity : Vector2.zero;
				Vector2 v = body.velocity;
				Vector2 relative = v - otherVelocity;
				float vn = Vector2.Dot(relative, normal);
				long key = PairKey(bestOwn.collider, bestOther.collider);
				if (!s_Impacts.ContainsKey(key))
				{
					// Stored as "velocity of the second collider of the pair relative to the first".
					Vector2 impact = otherVelocity - v;
					s_Impacts[key] = bestOwn.collider.GetInstanceID() < bestOther.collider.GetInstanceID() ? impact : -impact;
				}
				if (vn < 0f)
				{
					Vector2 tangent = new Vector2(-normal.y, normal.x);
					float vt = Vector2.Dot(relative, tangent);
					float mu = Mathf.Sqrt(Friction(bestOwn.collider) * Friction(bestOther.collider));
					float reduced = Mathf.Max(0f, Mathf.Abs(vt) - mu * -vn) * Mathf.Sign(vt);
					relative = tangent * reduced;
					body.velocity = otherVelocity + relative;
				}
			}
		}

		// ---- contacts and messages ----------------------------------------------------------------

		private static void _UpdateContacts()
		{
			// The boxes may have moved: read them again, and sweep along x.
			List<Shape> shapes = new List<Shape>(s_Shapes.Count);
			for (int i = 0; i < s_Shapes.Count; i++)
			{
				Shape s = s_Shapes[i];
				if (!IsLive(s.collider)) continue;
				s.collider.GetWorldBox(out s.min, out s.max);
				shapes.Add(s);
			}
			// sweep along the axis the shapes spread most on (a tower is tall and narrow)
			float loX = float.MaxValue, hiX = float.MinValue, loY = float.MaxValue, hiY = float.MinValue;
			foreach (Shape s in shapes) { loX = Mathf.Min(loX, s.min.x); hiX = Mathf.Max(hiX, s.min.x); loY = Mathf.Min(loY, s.min.y); hiY = Mathf.Max(hiY, s.min.y); }
			bool alongY = hiY - loY > hiX - loX;
			if (alongY) shapes.Sort((p, q) => p.min.y.CompareTo(q.min.y));
			else shapes.Sort((p, q) => p.min.x.CompareTo(q.min.x));

			Dictionary<long, Contact> current = new Dictionary<long, Contact>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape b = shapes[j];
					if (alongY ? b.min.y > a.max.y + ContactGap : b.min.x > a.max.x + ContactGap) break;
					if (a.body == b.body) continue;   // same body, or two static colliders
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					// Collision and trigger messages need a dynamic body on one side (Box2D makes no other contacts).
					bool dynamicA = a.body != null && !a.body.isKinematic;
					bool dynamicB = b.body != null && !b.body.isKinematic;
					if (!dynamicA && !dynamicB) continue;
					float gap = trigger ? TriggerGap : ContactGap;
					Vector2 o = Overlap(a, b);
					if (o.x < -gap || o.y < -gap) continue;
					if (o.x < 0f && o.y < 0f) continue;   // only corners near each other

					Collider2D first = a.collider, second = b.collider;
					Rigidbody2D firstBody = a.body, secondBody = b.body;
					if (first.GetInstanceID() > second.GetInstanceID())
					{
						first = b.collider; second = a.collider;
						firstBody = b.body; secondBody = a.body;
					}
					long key = PairKey(first, second);
					Contact contact = new Contact();
					contact.a = first;
					contact.b = second;
					contact.bodyA = firstBody;
					contact.bodyB = secondBody;
					contact.trigger = trigger;
					Contact previous;
					Vector2 impact;
					if (s_Impacts.TryGetValue(key, out impact))
						contact.impactVelocity = impact;
					else if (s_Contacts.TryGetValue(key, out previous) && previous.trigger == trigger)
						contact.impactVelocity = previous.impactVelocity;
					else
						contact.impactVelocity = (secondBody != null ? secondBody.velocity : Vector2.zero) - (firstBody != null ? firstBody.velocity : Vector2.zero);
					current[key] = contact;
				}
			}

			Dictionary<long, Contact> before = s_Contacts;
			s_Contacts = current;

			List<KeyValuePair<string, Contact>> messages = new List<KeyValuePair<string, Contact>>();
			foreach (KeyValuePair<long, Contact> pair in current)
			{
				Contact previous;
				bool existed = before.TryGetValue(pair.Key, out previous) && previous.trigger == pair.Value.trigger;
				string name = pair.Value.trigger ? (existed ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (existed ? "OnCollisionStay2D" : "OnCollisionEnter2D");
				messages.Add(new KeyValuePair<string, Contact>(name, pair.Value));
			}
			foreach (KeyValuePair<long, Contact> pair in before)
			{
				Contact now;
				if (current.TryGetValue(pair.Key, out now) && now.trigger == pair.Value.trigger) continue;
				messages.Add(new KeyValuePair<string, Contact>(pair.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", pair.Value));
			}

			for (int i = 0; i < messages.Count; i++)
			{
				Contact c = messages[i].Value;
				_Send(messages[i].Key, c, c.a, c.bodyA, c.b, c.bodyB, c.impactVelocity);
				_Send(messages[i].Key, c, c.b, c.bodyB, c.a, c.bodyA, -c.impactVelocity);
			}
		}

		// Unity sends to the collider's object and, if the body sits elsewhere, to the body's object.
		private static void _Send(string message, Contact contact, Collider2D self, Rigidbody2D selfBody, Collider2D other, Rigidbody2D otherBody, Vector2 relativeVelocity)
		{
			if (self == null || self.gameObject == null) return;
			object argument;
			if (contact.trigger)
			{
				argument = other;
			}
			else
			{
				Collision2D collision = new Collision2D();
				collision.m_Collider = other;
				collision.m_Rigidbody = otherBody;
				// relativeVelocity: the other side's velocity seen from this side.
				collision.m_RelativeVelocity = relativeVelocity;
				argument = collision;
			}
			GameObject target = self.gameObject;
			target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (selfBody != null && selfBody.gameObject != null && selfBody.gameObject != target)
				selfBody.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
