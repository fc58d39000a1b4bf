/*
 * Stand-in for the Unity engine (not the real one): Object, Component, Behaviour, MonoBehaviour and
 * GameObject with Unity 3 semantics - a per-object `active` flag, components found by type or name,
 * and the scripts' messages (Awake, OnEnable, Start, ...) called by name through the Scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextId = 1;
		private int m_id = s_nextId++;
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		public static implicit operator bool(Object a_object)
		{
			return !ReferenceEquals(a_object, null) && !a_object.m_destroyed;
		}

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object a_other)
		{
			return ReferenceEquals(this, a_other);
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			copy.m_id = s_nextId++;
			return copy;
		}

		public static Object Instantiate(Object a_original)
		{
			return Scene.Clone(a_original);
		}

		public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			Object clone = Scene.Clone(a_original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = a_position;
			t.rotation = a_rotation;
			return clone;
		}

		public static void Destroy(Object a_object)
		{
			Scene.Destroy(a_object);
		}

		/// <summary>
		/// Every active object or component of the scene of that type, as an array of that type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type a_type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Scene.Snapshot())
			{
				if (!go.active)
				{
					continue;
				}
				if (a_type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_components)
				{
					if (a_type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(a_type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Animation animation { get { return m_gameObject.animation; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type a_type)
		{
			return m_gameObject.GetComponent(a_type);
		}

		public Component GetComponent(string a_typeName)
		{
			return m_gameObject.GetComponent(a_typeName);
		}

		/// <summary>
		/// This object's and its active descendants' components of that type.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found, true);
			return found.ToArray();
		}

		private static void Collect<T>(Transform a_transform, List<T> a_found, bool a_isRoot) where T : Component
		{
			if (!a_isRoot && !a_transform.gameObject.active)
			{
				return;
			}
			foreach (Component c in a_transform.gameObject.m_components)
			{
				if (c is T)
				{
					a_found.Add((T)c);
				}
			}
			for (int i = 0; i < a_transform.childCount; i++)
			{
				Collect(a_transform.GetChild(i), a_found, false);
			}
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				Scene.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator a_routine)
		{
			return Scene.StartCoroutine(this, a_routine);
		}

		/// <summary>
		/// Calls the named method of this script once a_delay seconds of scaled time have passed, at
		/// the earliest in the next frame.
		/// </summary>
		public void Invoke(string a_methodName, float a_delay)
		{
			Scene.Invoke(this, a_methodName, a_delay);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		private readonly Transform m_transform;
		private bool m_active = true;
		internal bool m_inScene;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which rejects a tag that is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which refuses a layer outside 0
		/// to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string a_name) : this(a_name, true)
		{
		}

		internal GameObject(string a_name, bool a_register)
		{
			name = a_name;
			m_transform = new Transform();
			Attach(m_transform);
			if (a_register)
			{
				Scene.Register(this);
			}
		}

		internal void Attach(Component a_component)
		{
			a_component.m_gameObject = this;
			m_components.Add(a_component);
		}

		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// This object's own flag, as in Unity 3: a child keeps its own flag when its parent changes.
		/// </summary>
		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value)
				{
					return;
				}
				m_active = value;
				Scene.OnActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool a_state)
		{
			active = a_state;
			for (int i = 0; i < m_transform.childCount; i++)
			{
				m_transform.GetChild(i).gameObject.SetActiveRecursively(a_state);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type a_type)
		{
			Component c = (Component)Activator.CreateInstance(a_type);
			Attach(c);
			Scene.OnComponentAdded(this, c);
			return c;
		}

		public Component AddComponent(string a_typeName)
		{
			return AddComponent(Scene.FindType(a_typeName, false));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type a_type)
		{
			foreach (Component c in m_components)
			{
				if (a_type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string a_typeName)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == a_typeName)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Poses the object as the clip would at that time; clips carry no curves here, so nothing moves.
		/// </summary>
		public void SampleAnimation(AnimationClip a_clip, float a_time)
		{
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_waitingOn;
		internal float m_resumeTime;
		internal int m_yieldFrame;
		internal bool m_done;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float a_seconds)
		{
			m_seconds = a_seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped in this stub, while Unity's attribute keeps it as
		/// componentMenu.
		/// </summary>
		public AddComponentMenu(string a_menuName)
		{
		}
	}
}
