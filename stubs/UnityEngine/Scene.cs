/*
 * Stand-in for the Unity engine (not the real one): the loaded scene and its frame loop. Keeps the
 * scene's objects, calls the scripts' messages by name (Awake, OnEnable, Start, FixedUpdate, Update,
 * OnDisable, ...), runs coroutines and Invoke, clones objects for Instantiate, and holds Time.
 * EngineHost, at the end, is the host's side: what Unity's player would do around the scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
	}

	internal static class Scene
	{
		private static List<GameObject> s_objects = new List<GameObject>();
		private static List<Coroutine> s_coroutines = new List<Coroutine>();
		private static List<KeyValuePair<MonoBehaviour, string>> s_invokes = new List<KeyValuePair<MonoBehaviour, string>>();
		private static List<float> s_invokeTimes = new List<float>();
		private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static bool s_loaded;
		private static float s_fixedAccumulator;
		private static int s_frameCount;

		internal static void Register(GameObject a_object)
		{
			a_object.m_inScene = true;
			s_objects.Add(a_object);
		}

		internal static GameObject[] Snapshot()
		{
			return s_objects.ToArray();
		}

		internal static void Clear()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_inScene = false;
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_invokeTimes.Clear();
			s_loaded = false;
			s_fixedAccumulator = 0;
			s_frameCount = 0;
		}

		internal static void Unregister(GameObject a_object)
		{
			a_object.m_inScene = false;
			s_objects.Remove(a_object);
			for (int i = 0; i < a_object.transform.childCount; i++)
			{
				Unregister(a_object.transform.GetChild(i).gameObject);
			}
		}

		private static bool IsLive(GameObject a_object)
		{
			return s_loaded && a_object.m_inScene && a_object.active && !a_object.m_destroyed;
		}

		#region Messages
		/// <summary>
		/// Calls a script's method by name, private or inherited, as Unity sends its messages; an
		/// exception is logged and the frame goes on, as in Unity.
		/// </summary>
		internal static void Call(MonoBehaviour a_script, string a_method, params object[] a_args)
		{
			MethodInfo method = FindMethod(a_script.GetType(), a_method, a_args.Length);
			if (method == null && a_args.Length > 0)
			{
				method = FindMethod(a_script.GetType(), a_method, 0);
				a_args = new object[0];
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(a_script, a_args);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.exceptions.Add(e.InnerException);
				Debug.Log("Exception in " + a_script.GetType().Name + "." + a_method + ": " + e.InnerException);
			}
		}

		private static MethodInfo FindMethod(Type a_type, string a_name, int a_argCount)
		{
			string key = a_type.FullName + ":" + a_name + ":" + a_argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = a_type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == a_name && m.GetParameters().Length == a_argCount)
					{
						found = m;
						break;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>
		/// Sends a message to every script of the object.
		/// </summary>
		internal static void Send(GameObject a_object, string a_method, params object[] a_args)
		{
			foreach (Component c in a_object.m_components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Call((MonoBehaviour)c, a_method, a_args);
				}
			}
		}

		private static void Activate(GameObject a_object)
		{
			foreach (Component c in a_object.m_components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null || !a_object.active)
				{
					continue;
				}
				if (!script.m_awake)
				{
					script.m_awake = true;
					Call(script, "Awake");
				}
				if (script.enabled && a_object.active)
				{
					Call(script, "OnEnable");
				}
			}
		}

		internal static void OnActiveChanged(GameObject a_object)
		{
			if (!s_loaded || !a_object.m_inScene)
			{
				return;
			}
			if (a_object.active)
			{
				Activate(a_object);
				return;
			}
			foreach (Component c in a_object.m_components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null && script.m_awake)
				{
					StopCoroutines(script);
					if (script.enabled)
					{
						Call(script, "OnDisable");
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour a_behaviour)
		{
			MonoBehaviour script = a_behaviour as MonoBehaviour;
			if (script != null && script.m_awake && IsLive(script.gameObject))
			{
				Call(script, script.enabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static void OnComponentAdded(GameObject a_object, Component a_component)
		{
			MonoBehaviour script = a_component as MonoBehaviour;
			if (script != null && IsLive(a_object))
			{
				script.m_awake = true;
				Call(script, "Awake");
				if (script.enabled)
				{
					Call(script, "OnEnable");
				}
			}
		}

		/// <summary>
		/// Calls a message on every enabled script of the active objects; with a_startedOnly, only
		/// on those whose Start has run.
		/// </summary>
		private static void Broadcast(string a_method, bool a_startedOnly)
		{
			foreach (GameObject go in Snapshot())
			{
				if (!go.active)
				{
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null && script.enabled && script.m_awake && (script.m_started || !a_startedOnly) && IsLive(go))
					{
						Call(script, a_method);
					}
				}
			}
		}

		private static void RunStarts()
		{
			foreach (GameObject go in Snapshot())
			{
				if (!go.active)
				{
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null && script.enabled && script.m_awake && !script.m_started && IsLive(go))
					{
						script.m_started = true;
						Call(script, "Start");
					}
				}
			}
		}

		internal static void QuitAll()
		{
			Broadcast("OnApplicationQuit", false);
		}
		#endregion

		#region Coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour a_owner, IEnumerator a_routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = a_owner;
			co.m_routine = a_routine;
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine a_co)
		{
			bool more;
			try
			{
				more = a_co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				EngineHost.exceptions.Add(e);
				Debug.Log("Exception in coroutine of " + a_co.m_owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				a_co.m_done = true;
				s_coroutines.Remove(a_co);
				return;
			}
			a_co.m_waitingOn = a_co.m_routine.Current;
			a_co.m_yieldFrame = s_frameCount;
			WaitForSeconds wait = a_co.m_waitingOn as WaitForSeconds;
			if (wait != null)
			{
				a_co.m_resumeTime = Time.time + wait.m_seconds;
			}
		}

		internal static void StopCoroutines(MonoBehaviour a_owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == (object)a_owner)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
			}
		}

		private static bool IsReady(Coroutine a_co, Type a_phase)
		{
			object wait = a_co.m_waitingOn;
			if (a_phase == typeof(WaitForFixedUpdate) || a_phase == typeof(WaitForEndOfFrame))
			{
				return wait != null && wait.GetType() == a_phase;
			}
			if (wait is WaitForFixedUpdate || wait is WaitForEndOfFrame)
			{
				return false;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).m_done;
			}
			if (a_co.m_yieldFrame >= s_frameCount)
			{
				return false;
			}
			return !(wait is WaitForSeconds) || Time.time >= a_co.m_resumeTime - 1e-5f;
		}

		private static void ResumeCoroutines(Type a_phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (!co.m_done && IsReady(co, a_phase))
				{
					Step(co);
				}
			}
		}

		internal static void Invoke(MonoBehaviour a_script, string a_method, float a_delay)
		{
			s_invokes.Add(new KeyValuePair<MonoBehaviour, string>(a_script, a_method));
			s_invokeTimes.Add(Time.time + a_delay);
		}

		private static void RunInvokes()
		{
			for (int i = 0; i < s_invokes.Count; i++)
			{
				if (s_invokeTimes[i] <= Time.time)
				{
					KeyValuePair<MonoBehaviour, string> call = s_invokes[i];
					s_invokes.RemoveAt(i);
					s_invokeTimes.RemoveAt(i);
					i--;
					Call(call.Key, call.Value);
				}
			}
		}
		#endregion

		#region Frame
		internal static void Frame(float a_deltaTime)
		{
			if (!s_loaded)
			{
				s_loaded = true;
				foreach (GameObject go in Snapshot())
				{
					if (go.active && go.m_inScene)
					{
						Activate(go);
					}
				}
			}
			// The frame's whole time goes into the accumulator, so a long frame runs as many fixed
			// steps as it covers, unlike Unity, which caps Time.deltaTime at
			// Time.maximumDeltaTime, a third of a second by default.
			float scaled = a_deltaTime * Time.timeScale;
			s_fixedAccumulator += scaled;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				// Time.time is not moved during these steps, so FixedUpdate sees the previous
				// frame's time, unlike Unity, where Time.time inside FixedUpdate gives fixedTime,
				// which advances by one fixed step each step.
				Time.deltaTime = Time.fixedDeltaTime;
				RunStarts();
				Broadcast("FixedUpdate", true);
				Physics.Step(Time.fixedDeltaTime);
				ResumeCoroutines(typeof(WaitForFixedUpdate));
			}
			Time.deltaTime = scaled;
			Time.time += scaled;
			RunStarts();
			Broadcast("Update", true);
			RunInvokes();
			ResumeCoroutines(null);
			Broadcast("LateUpdate", true);
			ResumeCoroutines(typeof(WaitForEndOfFrame));
			s_frameCount++;
		}
		#endregion

		#region Instantiate and Destroy
		/// <summary>
		/// Deep-clones the object's whole hierarchy with every component and all their fields; every
		/// reference into the cloned hierarchy, in fields and arrays, points to the clone.
		/// </summary>
		internal static Object Clone(Object a_original)
		{
			GameObject root = a_original is GameObject ? (GameObject)a_original : ((Component)a_original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			GameObject rootClone = CloneHierarchy(root, map, created);
			rootClone.name = root.name + "(Clone)";
			rootClone.transform.localPosition = root.transform.position;
			rootClone.transform.localRotation = root.transform.rotation;
			foreach (GameObject go in created)
			{
				foreach (Component c in go.m_components)
				{
					Remap(c, map);
				}
			}
			foreach (GameObject go in created)
			{
				Register(go);
			}
			if (s_loaded)
			{
				foreach (GameObject go in created)
				{
					if (go.active)
					{
						Activate(go);
					}
				}
			}
			return map[a_original];
		}

		private static GameObject CloneHierarchy(GameObject a_source, Dictionary<Object, Object> a_map, List<GameObject> a_created)
		{
			GameObject clone = new GameObject(a_source.name, false);
			clone.tag = a_source.tag;
			clone.layer = a_source.layer;
			clone.active = a_source.active;
			a_map[a_source] = clone;
			a_map[a_source.transform] = clone.transform;
			a_created.Add(clone);
			clone.transform.localPosition = a_source.transform.localPosition;
			clone.transform.localRotation = a_source.transform.localRotation;
			clone.transform.localScale = a_source.transform.localScale;
			foreach (Component c in a_source.m_components)
			{
				if (c is Transform)
				{
					continue;
				}
				// Every field of the component is copied here, private ones too, unlike Unity's
				// Instantiate, which copies only serialized fields and leaves the others at their
				// initial values.
				Component copy = (Component)c.ShallowCopy();
				MonoBehaviour script = copy as MonoBehaviour;
				if (script != null)
				{
					script.m_awake = false;
					script.m_started = false;
				}
				clone.Attach(copy);
				a_map[c] = copy;
			}
			for (int i = 0; i < a_source.transform.childCount; i++)
			{
				GameObject child = CloneHierarchy(a_source.transform.GetChild(i).gameObject, a_map, a_created);
				child.transform.SetParentLocal(clone.transform);
			}
			return clone;
		}

		private static void Remap(Component a_component, Dictionary<Object, Object> a_map)
		{
			for (Type t = a_component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(a_component);
					Object reference = value as Object;
					Array array = value as Array;
					if (reference != null && a_map.ContainsKey(reference))
					{
						f.SetValue(a_component, a_map[reference]);
					}
					else if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object element = copy.GetValue(i) as Object;
							if (element != null && a_map.ContainsKey(element))
							{
								copy.SetValue(a_map[element], i);
							}
						}
						f.SetValue(a_component, copy);
					}
					else if (value is Delegate)
					{
						f.SetValue(a_component, null);
					}
				}
			}
		}

		/// <summary>
		/// Destruction takes effect at once in this stub, unlike Unity, which carries out
		/// Object.Destroy after the current frame's update loop. No OnDestroy is sent here, whereas
		/// Unity sends it to each destroyed script.
		/// </summary>
		internal static void Destroy(Object a_object)
		{
			GameObject go = a_object as GameObject;
			if (go == null)
			{
				// A script destroyed on its own gets no OnDisable in this stub, while Unity sends
				// OnDisable to an enabled script on an active object when it is destroyed.
				Component c = (Component)a_object;
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				return;
			}
			go.active = false;
			for (int i = go.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(go.transform.GetChild(i).gameObject);
			}
			go.transform.parent = null;
			Unregister(go);
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
			}
		}

		/// <summary>
		/// A type of any loaded assembly by its name (or full name).
		/// </summary>
		internal static Type FindType(string a_name, bool a_fullName)
		{
			Type found;
			if (s_types.TryGetValue(a_name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && (a_fullName ? t.FullName == a_name : t.Name == a_name))
					{
						s_types[a_name] = t;
						return t;
					}
				}
			}
			throw new ArgumentException("No type named " + a_name);
		}
		#endregion
	}

	/// <summary>
	/// Host-only members, not Unity's API: what the engine's player does around the scripts. The
	/// host builds the scene, marks its prefabs, sets each frame's input and runs the frames.
	/// </summary>
	public static class EngineHost
	{
		public const string PlayerPrefsFile = "PlayerPrefs.txt";

		/// <summary>
		/// Set by Application.Quit once every script had OnApplicationQuit: the run should end.
		/// </summary>
		public static bool quitRequested;

		/// <summary>
		/// Exceptions thrown by scripts; each was logged and the frame went on, as in Unity.
		/// </summary>
		public static List<Exception> exceptions = new List<Exception>();

		/// <summary>
		/// The object and its children leave the scene: they get no messages and no physics, and
		/// serve as originals for Instantiate.
		/// </summary>
		public static void MarkPrefab(GameObject a_root)
		{
			Scene.Unregister(a_root);
		}

		public static void SetTouches(params Touch[] a_touches)
		{
			Input.s_touches = a_touches;
		}

		public static void SetKey(KeyCode a_key, bool a_down)
		{
			if (a_down)
			{
				Input.s_keys.Add(a_key);
			}
			else
			{
				Input.s_keys.Remove(a_key);
			}
		}

		public static void SetMouse(Vector3 a_position, bool a_buttonDown)
		{
			Input.s_mousePosition = a_position;
			Input.s_mouseDown = a_buttonDown;
		}

		/// <summary>
		/// Runs one frame: the first one loads the scene (Awake and OnEnable of every active script).
		/// </summary>
		public static void Frame(float a_deltaTime)
		{
			Scene.Frame(a_deltaTime);
		}

		/// <summary>
		/// Empties the scene and input, sets time back, and reloads PlayerPrefs from their file.
		/// </summary>
		public static void Reset()
		{
			Scene.Clear();
			Physics.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.s_touches = new Touch[0];
			Input.s_keys.Clear();
			Input.s_mouseDown = false;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			PlayerPrefs.Reload();
			quitRequested = false;
			exceptions.Clear();
		}
	}
}
