// Stand-in for the Unity engine's physics (not Unity's code): plain boxes, rays and a wheel-driven step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		/// <summary>The speed along the body's forward, in units a second.</summary>
		public float speed;
		public Vector3 centerOfMass;
		public Vector3 position => transform.position;
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
	}

	/// <summary>A box of the given size around its transform's position, along the world's axes.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);

		static float At(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

		/// <summary>A ray that starts inside the box misses it.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			Vector3 low = transform.position - size * 0.5f, high = transform.position + size * 0.5f;
			float near = 0, far = maxDistance;
			bool inside = true;
			for (int a = 0; a < 3; a++)
			{
				float o = At(ray.origin, a), d = At(ray.direction, a), lo = At(low, a), hi = At(high, a);
				inside &= o > lo && o < hi;
				if (Math.Abs(d) < 1e-7f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (!enabled || inside || near > far)
				return false;
			hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = this };
			return true;
		}

		internal bool Overlaps(Vector3 move, Collider other)
		{
			Vector3 d = transform.position + move - other.transform.position, reach = (size + other.size) * 0.5f;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public class WheelCollider : Component
	{
		public float radius = 0.4f;
		public float suspensionDistance = 0.3f;
		public float rpm, steerAngle, motorTorque, brakeTorque;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		static HashSet<(Rigidbody, Rigidbody)> contacts = new HashSet<(Rigidbody, Rigidbody)>();

		/// <summary>The nearest hit among the scene's enabled colliders.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			bool any = false;
			foreach (GameObject g in Engine.objects)
				if (g.collider != null && g.collider.Raycast(new Ray(origin, direction), out RaycastHit h, maxDistance) && (!any || h.distance < hit.distance))
				{
					hit = h;
					any = true;
				}
			return any;
		}

		/// <summary>
		/// Each body moves along its forward at a speed that its wheels' torques change, and slides
		/// sideways by its front wheels' steer angle. A move into another body's box is not made:
		/// the mover stops, and both get OnCollisionEnter when the contact is new.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Rigidbody> bodies = Engine.objects.Select(g => g.rigidbody).Where(b => b != null).ToList();
			var now = new HashSet<(Rigidbody, Rigidbody)>();
			foreach (Rigidbody body in bodies)
			{
				List<WheelCollider> wheels = body.gameObject.Tree().Select(g => g.GetComponent<WheelCollider>()).Where(w => w != null).ToList();
				float stop = 0, steer = 0;
				foreach (WheelCollider w in wheels)
				{
					body.speed += w.motorTorque / w.radius / body.mass * dt;
					stop += w.brakeTorque / w.radius / body.mass * dt;
					if (w.transform.localPosition.z > 0)
						steer = w.steerAngle;
				}
				body.speed = Math.Abs(body.speed) <= stop ? 0 : body.speed - Math.Sign(body.speed) * stop;
				Vector3 move = (body.transform.forward + body.transform.right * (float)Math.Sin(steer * Math.PI / 180)) * (body.speed * dt);
				List<Rigidbody> hits = body.collider == null || !body.collider.enabled ? new List<Rigidbody>() :
					bodies.Where(o => o != body && o.collider != null && o.collider.enabled && body.collider.Overlaps(move, o.collider)).ToList();
				foreach (Rigidbody other in hits)
				{
					now.Add((body, other));
					now.Add((other, body));
					if (contacts.Contains((body, other)))
						continue;
					Engine.Send(body.gameObject.components, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
					Engine.Send(other.gameObject.components, "OnCollisionEnter", new Collision { gameObject = body.gameObject });
				}
				if (hits.Count > 0)
					body.speed = 0;
				else
					body.transform.position += move;
				foreach (WheelCollider w in wheels)
					w.rpm = body.speed * 60 / (2 * (float)Math.PI * w.radius);
			}
			contacts = now;
		}
	}
}
