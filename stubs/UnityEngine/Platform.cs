/*
 * Stand-in for the Unity engine (not the real one): Debug, Application (an Android build), PlayerPrefs
 * kept in a file in the working directory, and the Android Java bridge, which here reaches the C#
 * class whose full name is the Java class name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object a_message)
		{
			Console.WriteLine(a_message);
		}
	}

	public enum RuntimePlatform
	{
		Android
	}

	public static class Application
	{
		/// <summary>
		/// The build target of the game.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>
		/// Every script gets OnApplicationQuit, PlayerPrefs are saved, and the host ends the run.
		/// </summary>
		public static void Quit()
		{
			Scene.QuitAll();
			PlayerPrefs.Save();
			EngineHost.quitRequested = true;
		}
	}

	/// <summary>
	/// Kept in memory and written to EngineHost.PlayerPrefsFile on Save and at quit; read from it
	/// at the first use after a start.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values;

		private static Dictionary<string, string> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = File.Exists(EngineHost.PlayerPrefsFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(EngineHost.PlayerPrefsFile))
						: new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		internal static void Reload()
		{
			s_values = null;
		}

		public static int GetInt(string a_key)
		{
			string value;
			int result;
			return values.TryGetValue(a_key, out value) && int.TryParse(value, out result) ? result : 0;
		}

		public static void SetInt(string a_key, int a_value)
		{
			values[a_key] = a_value.ToString();
		}

		public static string GetString(string a_key)
		{
			string value;
			return values.TryGetValue(a_key, out value) ? value : "";
		}

		public static void SetString(string a_key, string a_value)
		{
			values[a_key] = a_value;
		}

		public static bool HasKey(string a_key)
		{
			return values.ContainsKey(a_key);
		}

		public static void Save()
		{
			File.WriteAllText(EngineHost.PlayerPrefsFile, JsonSerializer.Serialize(values));
		}
	}

	public static class AndroidJNI
	{
		internal static Exception s_pending;

		public static IntPtr ExceptionOccurred()
		{
			return s_pending == null ? IntPtr.Zero : new IntPtr(1);
		}

		public static void ExceptionClear()
		{
			s_pending = null;
		}
	}

	/// <summary>
	/// A handle on an instance of the class named like the Java class.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly Type m_class;
		internal object m_instance;

		public AndroidJavaObject(string a_className, params object[] a_args)
		{
			m_class = Scene.FindType(a_className, true);
			if (GetType() != typeof(AndroidJavaClass))
			{
				m_instance = Activator.CreateInstance(m_class, Unwrap(a_args, null));
			}
		}

		private static object[] Unwrap(object[] a_args, ParameterInfo[] a_parameters)
		{
			object[] result = new object[a_args.Length];
			for (int i = 0; i < a_args.Length; i++)
			{
				AndroidJavaObject wrapped = a_args[i] as AndroidJavaObject;
				bool keep = a_parameters != null && typeof(AndroidJavaObject).IsAssignableFrom(a_parameters[i].ParameterType);
				result[i] = wrapped != null && !keep ? wrapped.m_instance : a_args[i];
			}
			return result;
		}

		private static bool Accepts(ParameterInfo[] a_parameters, object[] a_args)
		{
			if (a_parameters.Length != a_args.Length)
			{
				return false;
			}
			for (int i = 0; i < a_args.Length; i++)
			{
				if (a_args[i] != null && !a_parameters[i].ParameterType.IsInstanceOfType(a_args[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Calls the class's public static method of that name whose parameters take the arguments.
		/// An exception it throws stays pending, as a Java exception does, and the result is default.
		/// </summary>
		public T CallStatic<T>(string a_method, params object[] a_args)
		{
			foreach (MethodInfo m in m_class.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != a_method)
				{
					continue;
				}
				object[] args = Unwrap(a_args, m.GetParameters().Length == a_args.Length ? m.GetParameters() : null);
				if (!Accepts(m.GetParameters(), args))
				{
					continue;
				}
				try
				{
					object result = m.Invoke(null, args);
					return result == null ? default(T) : (T)result;
				}
				catch (TargetInvocationException e)
				{
					AndroidJNI.s_pending = e.InnerException;
					return default(T);
				}
			}
			throw new MissingMethodException(m_class.FullName, a_method);
		}

		public void CallStatic(string a_method, params object[] a_args)
		{
			CallStatic<object>(a_method, a_args);
		}

		public void Dispose()
		{
			m_instance = null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string a_className) : base(a_className)
		{
		}
	}
}
