/*
 * Stand-in for the Unity engine (not the real one): the orthographic Camera with its screen, viewport
 * and world conversions, Screen, and Input, whose touches, keys and mouse the host sets each frame.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		private const float nearClipPlane = 0.3f;

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Object found in FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)found;
					if (camera.enabled && camera.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public float aspect
		{
			get { return Screen.width / (float)Screen.height; }
		}

		/// <summary>
		/// Viewport (0..1, 0..1, distance along the view) to world; the view is orthographic.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 a_viewport)
		{
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return transform.position
				+ transform.right * ((a_viewport.x - 0.5f) * 2f * halfWidth)
				+ transform.up * ((a_viewport.y - 0.5f) * 2f * halfHeight)
				+ transform.forward * a_viewport.z;
		}

		public Vector3 ScreenToViewportPoint(Vector3 a_screen)
		{
			return new Vector3(a_screen.x / Screen.width, a_screen.y / Screen.height, a_screen.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 a_screen)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(a_screen));
		}

		public Vector3 WorldToScreenPoint(Vector3 a_world)
		{
			Vector3 d = a_world - transform.position;
			float vx = Vector3.Dot(d, transform.right) / (2f * orthographicSize * aspect) + 0.5f;
			float vy = Vector3.Dot(d, transform.up) / (2f * orthographicSize) + 0.5f;
			return new Vector3(vx * Screen.width, vy * Screen.height, Vector3.Dot(d, transform.forward));
		}

		public Ray ScreenPointToRay(Vector3 a_screen)
		{
			Vector3 screen = a_screen;
			screen.z = nearClipPlane;
			return new Ray(ScreenToWorldPoint(screen), transform.forward);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static float sleepTimeout;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		internal static Vector3 s_mousePosition;
		internal static bool s_mouseDown;

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static bool GetKey(KeyCode a_key)
		{
			return s_keys.Contains(a_key);
		}

		/// <summary>
		/// Only the left button (0) exists here.
		/// </summary>
		public static bool GetMouseButtonDown(int a_button)
		{
			return a_button == 0 && s_mouseDown;
		}

		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}
	}
}
