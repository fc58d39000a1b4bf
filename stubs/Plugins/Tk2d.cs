/*
 * Stand-in for the 2D Toolkit plugin (not the real one): keeps sprite collections, sprite ids,
 * colours and text; nothing is drawn. tk2dAnimatedSprite really plays its clips: each Update it
 * advances by the clip's fps, sets the sprite id of every frame it enters and calls
 * animationEventDelegate on frames that have triggerEvent.
 */
using System;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public string[] spriteNames;
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;

	/// <summary>
	/// Index of the name in collection.spriteNames, -1 if there is none.
	/// </summary>
	public int GetSpriteIdByName(string a_name)
	{
		if (collection == null || collection.spriteNames == null)
		{
			return -1;
		}
		return Array.IndexOf(collection.spriteNames, a_name);
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData a_collection, int a_spriteId)
	{
		collection = a_collection;
		spriteId = a_spriteId;
	}
}

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name;
	public float fps = 30;
	public tk2dSpriteAnimationFrame[] frames;
	public WrapMode wrapMode;
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips;
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public tk2dSpriteAnimation anim;
	public AnimationEventDelegate animationEventDelegate;

	private tk2dSpriteAnimationClip m_clip;
	private bool m_playing;
	/// <summary>
	/// Time into the clip counted in frames (fps * seconds, summed each Update so an fps change
	/// only affects what follows).
	/// </summary>
	private float m_clipTime;
	/// <summary>
	/// Last frame entered, counted from the start (not wrapped); -1 until frame 0 is entered.
	/// </summary>
	private int m_lastFrame;
	/// <summary>
	/// Changes on every Play, so a delegate that starts another clip ends the current Update.
	/// </summary>
	private int m_playCount;

	/// <summary>
	/// Starts the named clip at frame 0. Frame 0 counts as entered on the next Update (its event,
	/// if any, is sent then).
	/// </summary>
	public void Play(string a_name)
	{
		tk2dSpriteAnimationClip clip = null;
		if (anim != null && anim.clips != null)
		{
			foreach (tk2dSpriteAnimationClip candidate in anim.clips)
			{
				if (candidate != null && candidate.name == a_name)
				{
					clip = candidate;
					break;
				}
			}
		}
		if (clip == null)
		{
			Debug.Log("tk2dAnimatedSprite " + name + ": no clip named " + a_name);
			return;
		}
		m_clip = clip;
		m_playing = true;
		m_clipTime = 0f;
		m_lastFrame = -1;
		++m_playCount;
		if (clip.frames != null && clip.frames.Length > 0)
		{
			spriteId = clip.frames[0].spriteId;
		}
	}

	public void Stop()
	{
		m_playing = false;
	}

	private void Update()
	{
		if (!m_playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = m_clip;
		int count = clip.frames == null ? 0 : clip.frames.Length;
		if (count == 0)
		{
			m_playing = false;
			return;
		}
		m_clipTime += clip.fps * Time.deltaTime;
		int frame = (int)Math.Floor(m_clipTime);
		bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
		if (once && frame > count - 1)
		{
			frame = count - 1;
		}
		int playCount = m_playCount;
		for (int i = m_lastFrame + 1; i <= frame; ++i)
		{
			m_lastFrame = i;
			int index = i % count;
			tk2dSpriteAnimationFrame entered = clip.frames[index];
			spriteId = entered.spriteId;
			if (once && index == count - 1)
			{
				m_playing = false;
			}
			if (entered.triggerEvent && animationEventDelegate != null)
			{
				animationEventDelegate(this, clip, entered, index);
				// The delegate may have stopped this sprite or started another clip.
				if (playCount != m_playCount || !m_playing)
				{
					return;
				}
			}
		}
		if (!once && m_lastFrame >= count)
		{
			int wraps = m_lastFrame / count;
			m_lastFrame -= wraps * count;
			m_clipTime -= wraps * count;
		}
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	/// <summary>
	/// The real plugin rebuilds the text's mesh here; text and colour are simply kept.
	/// </summary>
	public void Commit()
	{
	}
}
