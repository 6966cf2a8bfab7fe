// Stand-in for the Unity engine (UnityEngine): plain physics. Raycasts against box colliders, and a 2D
// step that turns rigidbodies and sends trigger messages for overlapping circle colliders. No physics
// engine: no collisions, no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// This sets the position at once, while Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public static class Physics
	{
		/// <summary>The nearest active box on the mask's layers that the ray meets within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			direction = direction.normalized;
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Transform t = box.transform;
				Vector3 o = t.InverseTransformPoint(origin), d = t.InverseTransformPoint(origin + direction) - o;
				// Because enter starts at 0, a ray that starts inside a box hits it at distance 0,
				// while Unity's raycasts ignore colliders that contain the origin.
				float enter = 0, exit = maxDistance;
				float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (Math.Abs(ds[i]) < 1e-7f)
					{
						if (Math.Abs(os[i]) > half[i]) enter = float.MaxValue;
						continue;
					}
					float a = (-half[i] - os[i]) / ds[i], b = (half[i] - os[i]) / ds[i];
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
				}
				if (enter <= exit && enter < hitInfo.distance) hitInfo = new RaycastHit { collider = box, distance = enter };
			}
			if (hitInfo.collider != null) return true;
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		/// <summary>Degrees a second.</summary>
		public float angularVelocity;
		public float angularDrag = 0.05f;
		public float inertia = 1;

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Turns each body by its angular velocity, slowed by its drag, then sends the trigger messages.</summary>
		internal static void Step(float deltaTime)
		{
			if (deltaTime <= 0) return;
			foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
			{
				body.angularVelocity *= 1 / (1 + deltaTime * body.angularDrag);
				body.transform.Rotate(0, 0, body.angularVelocity * deltaTime);
			}
			List<CircleCollider2D> circles = Engine.Active<CircleCollider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < circles.Count; i++)
				for (int j = i + 1; j < circles.Count; j++)
				{
					CircleCollider2D a = circles[i], b = circles[j];
					// This stub sends trigger messages without checking for a Rigidbody2D, while
					// Unity needs one on at least one of the two objects.
					if (!a.isTrigger && !b.isTrigger) continue;
					Vector3 d = a.transform.position - b.transform.position;
					if (Math.Sqrt(d.x * d.x + d.y * d.y) > Radius(a) + Radius(b)) continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? null : "OnTriggerEnter2D";
					foreach (string m in new[] { message, "OnTriggerStay2D" })
						if (m != null)
						{
							a.gameObject.SendMessage(m, b);
							b.gameObject.SendMessage(m, a);
						}
				}
			touching = now;
		}

		static float Radius(CircleCollider2D c) { return c.radius * Math.Max(Math.Abs(c.transform.lossyScale.x), Math.Abs(c.transform.lossyScale.y)); }
	}
}
