/*
 * Stand-in for the Unity engine (not the real one): renderers, materials, meshes, text, animation
 * and audio as plain recorded state. Nothing is drawn or played; an animation clip carries no curves
 * and only counts as playing for its length.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material()
		{
		}

		public Material(Material a_source)
		{
			name = a_source.name;
			color = a_source.color;
			mainTextureOffset = a_source.mainTextureOffset;
			mainTextureScale = a_source.mainTextureScale;
		}

		/// <summary>
		/// Only the main colour, "_Color", is kept.
		/// </summary>
		public void SetColor(string a_propertyName, Color a_color)
		{
			if (a_propertyName == "_Color")
			{
				color = a_color;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] m_materials = new Material[] { null };
		private bool m_instanced;

		/// <summary>
		/// This renderer's own copy of its first material, made on first access as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_instanced && m_materials[0] != null)
				{
					m_materials[0] = new Material(m_materials[0]);
					m_instanced = true;
				}
				return m_materials[0];
			}
			set
			{
				m_materials[0] = value;
				m_instanced = true;
			}
		}

		public Material sharedMaterial
		{
			get { return m_materials[0]; }
			set { m_materials[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A mesh of one submesh.
	/// </summary>
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public int subMeshCount
		{
			get { return 1; }
		}

		public int[] GetTriangles(int a_subMesh)
		{
			return (int[])triangles.Clone();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		private Material m_material;

		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = new Material();
				}
				return m_material;
			}
			set { m_material = value; }
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		private List<AnimationClip> m_clips = new List<AnimationClip>();
		private AnimationClip m_playing;
		private float m_startTime;

		public void AddClip(AnimationClip a_clip, string a_name)
		{
			a_clip.name = a_name;
			m_clips.Add(a_clip);
		}

		/// <summary>
		/// Plays the default clip.
		/// </summary>
		public bool Play()
		{
			return Start(clip);
		}

		public bool Play(string a_name)
		{
			return Start(m_clips.Find(c => c.name == a_name));
		}

		private bool Start(AnimationClip a_clip)
		{
			if (a_clip == null)
			{
				return false;
			}
			m_playing = a_clip;
			m_startTime = Time.time;
			return true;
		}

		public void Stop()
		{
			m_playing = null;
		}

		public bool isPlaying
		{
			get { return m_playing != null && Time.time - m_startTime < m_playing.length; }
		}

		public bool IsPlaying(string a_name)
		{
			return isPlaying && m_playing.name == a_name;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		private bool m_playing;

		public bool isPlaying
		{
			get { return m_playing; }
		}

		public void Play()
		{
			m_playing = true;
		}

		public void Stop()
		{
			m_playing = false;
		}

		/// <summary>
		/// A one-shot sound at a point; there is no audio here.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip a_clip, Vector3 a_position)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public enum iPhoneMovieControlMode
	{
		CancelOnInput
	}

	public enum iPhoneMovieScalingMode
	{
		AspectFit
	}

	public static class iPhoneUtils
	{
		/// <summary>
		/// There is no screen to play on: the movie is logged.
		/// </summary>
		public static void PlayMovie(string a_path, Color a_background, iPhoneMovieControlMode a_controlMode, iPhoneMovieScalingMode a_scalingMode)
		{
			Debug.Log("[movie] " + a_path);
		}
	}
}
