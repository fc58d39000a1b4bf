/*
 * Stand-in for the Unity engine (not the real one): Transform - the parent/child hierarchy with local
 * and world position, rotation and scale, and its matrices.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps local position, rotation and scale with parent and child links, and derives every
	/// world value and matrix on each read by walking up the parent chain.
	/// </summary>
	public class Transform : Component
	{
		private Vector3 m_localPosition;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;
		private Transform m_parent;
		private List<Transform> m_children = new List<Transform>();

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				// Only world position and rotation are kept across the reparent; local scale is
				// left as is, so world scale can change, unlike Unity, which also adjusts local
				// scale to keep the world scale.
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParentLocal(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParentLocal(Transform a_parent)
		{
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = a_parent;
			if (a_parent != null)
			{
				a_parent.m_children.Add(this);
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int a_index)
		{
			return m_children[a_index];
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 a_point)
		{
			return position + rotation * Vector3.Scale(lossyScale, a_point);
		}

		public Vector3 InverseTransformPoint(Vector3 a_point)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (a_point - position);
			return new Vector3(s.x != 0 ? p.x / s.x : 0, s.y != 0 ? p.y / s.y : 0, s.z != 0 ? p.z / s.z : 0);
		}

		/// <summary>
		/// Turns by the euler angles (degrees) about the object's own axes.
		/// </summary>
		public void Rotate(Vector3 a_eulerAngles)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(a_eulerAngles);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Quaternion inverse = Quaternion.Inverse(m_localRotation);
				Vector3 s = m_localScale;
				Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / s.x, 1f / s.y, 1f / s.z))
					* Matrix4x4.TRS(inverse * -m_localPosition, inverse, Vector3.one);
				return m_parent == null ? local : local * m_parent.worldToLocalMatrix;
			}
		}
	}
}
