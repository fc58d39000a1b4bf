/*
 * Stand-in for the Unity engine (not the real one): plain physics. Rigidbodies are integrated each
 * fixed step (gravity, forces, drag, torque); box colliders are axis-aligned world boxes; a pair of
 * non-trigger colliders, one of them on a non-kinematic rigidbody, that starts to overlap sends
 * OnCollisionEnter to the scripts of both objects. There is no contact response. Raycasts find the
 * nearest box on a ray.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only a continuous force, applied over the fixed time step, is used.
	/// </summary>
	public enum ForceMode
	{
		Force
	}

	/// <summary>
	/// A body of mass 1 whose spin slows by Unity's default angular drag.
	/// </summary>
	public class Rigidbody : Component
	{
		private const float angularDrag = 0.05f;

		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		private Vector3 m_velocityChange;
		private Vector3 m_angularVelocityChange;

		public void AddForce(Vector3 a_force)
		{
			AddForce(a_force, ForceMode.Force);
		}

		public void AddForce(Vector3 a_force, ForceMode a_mode)
		{
			m_velocityChange += a_force * Time.fixedDeltaTime;
		}

		public void AddTorque(Vector3 a_torque, ForceMode a_mode)
		{
			m_angularVelocityChange += a_torque * Time.fixedDeltaTime;
		}

		/// <summary>
		/// Pushes the body away from the point, fading linearly to nothing at the radius; a radius
		/// of 0 pushes with the full force at any distance.
		/// </summary>
		public void AddExplosionForce(float a_force, Vector3 a_position, float a_radius)
		{
			Vector3 away = transform.position - a_position;
			float distance = away.magnitude;
			if (a_radius <= 0f)
			{
				AddForce(away.normalized * a_force);
				return;
			}
			if (distance > a_radius)
			{
				return;
			}
			AddForce(away.normalized * (a_force * (1f - distance / a_radius)));
		}

		internal void Step(float a_dt)
		{
			if (isKinematic)
			{
				velocity = Vector3.zero;
				angularVelocity = Vector3.zero;
				m_velocityChange = Vector3.zero;
				m_angularVelocityChange = Vector3.zero;
				return;
			}
			velocity += m_velocityChange + (useGravity ? Physics.gravity * a_dt : Vector3.zero);
			angularVelocity += m_angularVelocityChange;
			m_velocityChange = Vector3.zero;
			m_angularVelocityChange = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * a_dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * a_dt);
			transform.position += velocity * a_dt;
			if (angularVelocity.sqrMagnitude > 0)
			{
				transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * a_dt)) * transform.rotation;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual void GetBox(out Vector3 a_min, out Vector3 a_max)
		{
			a_min = a_max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override void GetBox(out Vector3 a_min, out Vector3 a_max)
		{
			Vector3 c = transform.position;
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			a_min = c - half;
			a_max = c + half;
		}
	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 a_origin, Vector3 a_direction)
		{
			origin = a_origin;
			direction = a_direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class LayerMask
	{
		private static Dictionary<string, int> s_layers = new Dictionary<string, int>();

		/// <summary>
		/// "Default" is 0; each other name gets its own user layer from 8 on.
		/// </summary>
		public static int NameToLayer(string a_name)
		{
			if (a_name == "Default")
			{
				return 0;
			}
			int layer;
			if (!s_layers.TryGetValue(a_name, out layer))
			{
				layer = 8 + s_layers.Count;
				s_layers[a_name] = layer;
			}
			return layer;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		private static HashSet<long> s_touching = new HashSet<long>();

		internal static void Clear()
		{
			s_touching.Clear();
		}

		private static List<Collider> ActiveColliders()
		{
			List<Collider> result = new List<Collider>();
			foreach (GameObject go in Scene.Snapshot())
			{
				if (!go.active)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					Collider collider = c as Collider;
					if (collider != null)
					{
						result.Add(collider);
					}
				}
			}
			return result;
		}

		private static bool Moves(Collider a_collider)
		{
			Rigidbody body = a_collider.rigidbody;
			return body != null && !body.isKinematic;
		}

		internal static void Step(float a_dt)
		{
			foreach (GameObject go in Scene.Snapshot())
			{
				Rigidbody body = go.active ? go.rigidbody : null;
				if (body != null)
				{
					body.Step(a_dt);
				}
			}
			List<Collider> colliders = ActiveColliders();
			colliders.RemoveAll(c => c.isTrigger);
			HashSet<long> touching = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Vector3 minA, maxA;
				colliders[i].GetBox(out minA, out maxA);
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (a.gameObject == b.gameObject || !(Moves(a) || Moves(b)))
					{
						continue;
					}
					Vector3 minB, maxB;
					b.GetBox(out minB, out maxB);
					if (minA.x > maxB.x || minB.x > maxA.x || minA.y > maxB.y || minB.y > maxA.y || minA.z > maxB.z || minB.z > maxA.z)
					{
						continue;
					}
					long key = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
					touching.Add(key);
					if (!s_touching.Contains(key))
					{
						entered.Add(new Collider[] { a, b });
					}
				}
			}
			s_touching = touching;
			foreach (Collider[] pair in entered)
			{
				Collision toA = new Collision();
				toA.collider = pair[1];
				Collision toB = new Collision();
				toB.collider = pair[0];
				Scene.Send(pair[0].gameObject, "OnCollisionEnter", toA);
				Scene.Send(pair[1].gameObject, "OnCollisionEnter", toB);
			}
		}

		/// <summary>
		/// The nearest active collider (triggers too) on the ray within the distance, on a layer of
		/// the mask.
		/// </summary>
		public static bool Raycast(Ray a_ray, out RaycastHit a_hit, float a_distance, int a_layerMask)
		{
			a_hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in ActiveColliders())
			{
				if ((a_layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 min, max;
				c.GetBox(out min, out max);
				float t;
				if (Intersect(a_ray, min, max, out t) && t <= a_distance && t < best)
				{
					best = t;
					a_hit.collider = c;
				}
			}
			return a_hit.collider != null;
		}

		private static bool Intersect(Ray a_ray, Vector3 a_min, Vector3 a_max, out float a_t)
		{
			float near = 0f;
			float far = float.MaxValue;
			float[] o = { a_ray.origin.x, a_ray.origin.y, a_ray.origin.z };
			float[] d = { a_ray.direction.x, a_ray.direction.y, a_ray.direction.z };
			float[] lo = { a_min.x, a_min.y, a_min.z };
			float[] hi = { a_max.x, a_max.y, a_max.z };
			a_t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			a_t = near;
			return true;
		}
	}
}
