// Stand-in for UnityEngine.Physics2D (Unity engine, 2D physics): gravity and ray/box casts against the colliders' world boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		private static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);
		private static Vector2 s_Gravity = DefaultGravity;

		public static Vector2 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		internal static void ResetSettings()
		{
			s_Gravity = DefaultGravity;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}

		// The nearest hit, or an empty hit (false, collider null).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = _Cast(origin, Vector2.zero, direction, distance, layerMask);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		// Every hit along the ray, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return _Cast(origin, Vector2.zero, direction, distance, layerMask).ToArray();
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
		{
			return BoxCastAll(origin, size, angle, direction, distance, DefaultRaycastLayers);
		}

		// Every collider the box (turned by angle degrees, then taken as its bounding box) meets along the way, nearest first.
		// A zero distance or direction gives the colliders the box overlaps where it stands.
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			float rad = angle * Mathf.Deg2Rad;
			float c = Mathf.Abs(Mathf.Cos(rad)), s = Mathf.Abs(Mathf.Sin(rad));
			Vector2 half = new Vector2(Mathf.Abs(size.x) * c + Mathf.Abs(size.y) * s, Mathf.Abs(size.x) * s + Mathf.Abs(size.y) * c) * 0.5f;
			return _Cast(origin, half, direction, distance, layerMask).ToArray();
		}

		private static List<RaycastHit2D> _Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (distance < 0f) distance = 0f;
			bool sweep = direction.sqrMagnitude > 1e-12f && distance > 0f;
			Vector2 dir = sweep ? direction.normalized : Vector2.zero;
			List<float> distances = new List<float>();
			foreach (KeyValuePair<Collider2D, Rect> shape in Physics2DWorld.QueryShapes(layerMask))
			{
				// The cast box against a shape is the cast centre against the shape grown by the box.
				Vector2 min = new Vector2(shape.Value.xMin - half.x, shape.Value.yMin - half.y);
				Vector2 max = new Vector2(shape.Value.xMax + half.x, shape.Value.yMax + half.y);
				float t;
				Vector2 normal;
				if (sweep)
				{
					if (!_RayBox(origin, dir, distance, min, max, out t, out normal)) continue;
				}
				else
				{
					bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y;
					if (!inside) continue;
					t = 0f;
					normal = -dir;
				}
				Vector2 centre = origin + dir * t;
				// Contact point: the point of the shape nearest to the cast centre at the hit.
				Vector2 point = new Vector2(
					Mathf.Clamp(centre.x, shape.Value.xMin, shape.Value.xMax),
					Mathf.Clamp(centre.y, shape.Value.yMin, shape.Value.yMax));
				int index = 0;
				while (index < distances.Count && distances[index] <= t) index++;
				distances.Insert(index, t);
				hits.Insert(index, new RaycastHit2D(shape.Key, point, normal, t));
			}
			return hits;
		}

		// Slab test of a ray against a box. A ray starting inside hits at distance 0; one leaving from the box's edge does not.
		private static bool _RayBox(Vector2 o, Vector2 d, float maxDistance, Vector2 min, Vector2 max, out float t, out Vector2 normal)
		{
			const float eps = 1e-6f;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			normal = Vector2.zero;
			t = 0f;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y;
				float da = axis == 0 ? d.x : d.y;
				float mina = axis == 0 ? min.x : min.y;
				float maxa = axis == 0 ? max.x : max.y;
				if (Mathf.Abs(da) < 1e-9f)
				{
					if (oa < mina || oa > maxa) return false;
					continue;
				}
				float t1 = (mina - oa) / da, t2 = (maxa - oa) / da;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tEnter)
				{
					tEnter = t1;
					float sign = da > 0f ? -1f : 1f;
					normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
				}
				if (t2 < tExit) tExit = t2;
			}
			if (tEnter > tExit || tExit <= eps) return false;
			if (tEnter < -eps)
			{
				t = 0f;
				normal = -d;
				return true;
			}
			t = Mathf.Max(0f, tEnter);
			return t <= maxDistance;
		}
	}
}
