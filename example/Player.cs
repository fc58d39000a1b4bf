/*
 * Plays the main scene as a player's fingers would, one command a line: `tap TAG`, `hold TAG SECONDS`
 * (`hold A+B SECONDS` holds several buttons at once), `drag TAG DY` (pixels), `escape`,
 * `wait SECONDS`, `show` and `quit`, each on the active GUI button with that tag. Frames are a fixed
 * 1/60 s. The helpers are public so that tests play the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
	public const float FrameTime = 1f / 60f;

	/// <summary>
	/// Runs one command line; false when the run should end (quit, or the game has quit).
	/// </summary>
	public static bool Run(string a_line)
	{
		string[] words = a_line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		float number;
		switch (words.Length == 0 ? "" : words[0] + words.Length)
		{
			case "":
				break;
			case "tap2":
				Tap(words[1]);
				break;
			case "hold3" when Number(words[2], out number):
				Hold(number, words[1].Split('+'));
				break;
			case "drag3" when Number(words[2], out number):
				Drag(words[1], number);
				break;
			case "wait2" when Number(words[1], out number):
				Wait(number);
				break;
			case "escape1":
				Escape();
				break;
			case "show1":
				Show();
				break;
			case "quit1":
				return false;
			default:
				Console.WriteLine("unknown command: " + a_line.Trim());
				break;
		}
		return !EngineHost.quitRequested;
	}

	private static bool Number(string a_text, out float a_number)
	{
		return float.TryParse(a_text, NumberStyles.Float, CultureInfo.InvariantCulture, out a_number);
	}

	/// <summary>
	/// Runs a_count frames of 1/60 s with the touches set.
	/// </summary>
	public static void Frames(int a_count, params Touch[] a_touches)
	{
		EngineHost.SetTouches(a_touches);
		for (int i = 0; i < a_count && !EngineHost.quitRequested; i++)
		{
			EngineHost.Frame(FrameTime);
		}
		EngineHost.SetTouches();
	}

	public static void Wait(float a_seconds)
	{
		Frames(Mathf.RoundToInt(a_seconds / FrameTime));
	}

	/// <summary>
	/// A touch that begins, then ends, on the button; false (and a line) when no such button is active.
	/// </summary>
	public static bool Tap(string a_tag)
	{
		return Hold(0f, a_tag);
	}

	/// <summary>
	/// One finger per tag: Began, Stationary frames for a_seconds, Ended.
	/// </summary>
	public static bool Hold(float a_seconds, params string[] a_tags)
	{
		Touch[] touches = new Touch[a_tags.Length];
		for (int i = 0; i < a_tags.Length; i++)
		{
			GameObject button = FindButton(a_tags[i]);
			if (button == null)
			{
				return false;
			}
			touches[i] = new Touch { position = ScreenPoint(button), phase = TouchPhase.Began };
		}
		Frames(1, touches);
		Frames(Mathf.RoundToInt(a_seconds / FrameTime), WithPhase(touches, TouchPhase.Stationary));
		Frames(1, WithPhase(touches, TouchPhase.Ended));
		return true;
	}

	/// <summary>
	/// A finger that begins below the button's centre and moves up by a_dy pixels in all (8 pixels
	/// a frame, down for a negative a_dy), then ends.
	/// </summary>
	public static bool Drag(string a_tag, float a_dy)
	{
		GameObject button = FindButton(a_tag);
		if (button == null)
		{
			return false;
		}
		int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(a_dy) / 8f));
		Vector2 step = new Vector2(0f, a_dy / steps);
		Touch touch = new Touch { position = ScreenPoint(button) - step * (steps * 0.5f), phase = TouchPhase.Began };
		Frames(1, touch);
		for (int i = 0; i < steps; i++)
		{
			touch.position += step;
			touch.deltaPosition = step;
			touch.phase = TouchPhase.Moved;
			Frames(1, touch);
		}
		touch.deltaPosition = new Vector2(0, 0);
		touch.phase = TouchPhase.Ended;
		Frames(1, touch);
		return true;
	}

	/// <summary>
	/// Escape held for one frame, then released.
	/// </summary>
	public static void Escape()
	{
		EngineHost.SetKey(KeyCode.Escape, true);
		Frames(1);
		EngineHost.SetKey(KeyCode.Escape, false);
	}

	/// <summary>
	/// The active collider on the GUI layer with that tag; null (and a line) when there is none.
	/// </summary>
	public static GameObject FindButton(string a_tag)
	{
		int gui = LayerMask.NameToLayer("GUI");
		foreach (BoxCollider box in (BoxCollider[])UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider)))
		{
			if (box.gameObject.layer == gui && box.tag == a_tag)
			{
				return box.gameObject;
			}
		}
		Console.WriteLine("no active button tagged " + a_tag);
		return null;
	}

	public static Vector2 ScreenPoint(GameObject a_button)
	{
		return Camera.main.WorldToScreenPoint(a_button.transform.position);
	}

	private static Touch[] WithPhase(Touch[] a_touches, TouchPhase a_phase)
	{
		Touch[] result = (Touch[])a_touches.Clone();
		for (int i = 0; i < result.Length; i++)
		{
			result[i].phase = a_phase;
		}
		return result;
	}

	public static void Show()
	{
		Console.WriteLine(Snapshot());
	}

	/// <summary>
	/// Game state, time scale, active screens, score texts, sound, buttons, banner; the bird; the
	/// visible texts of the score screen; every active spawnable with type, state and position.
	/// </summary>
	public static string Snapshot()
	{
		GameController gc = GameController.current;
		if (gc == null)
		{
			return "state=- (no frame yet)";
		}
		List<string> screens = new List<string>();
		foreach (FieldInfo field in typeof(GameController).GetFields())
		{
			GameObject screen = field.Name.StartsWith("gui") ? field.GetValue(gc) as GameObject : null;
			if (screen != null && screen.active)
			{
				screens.Add(field.Name);
			}
		}
		StringBuilder text = new StringBuilder();
		text.Append("state=").Append(gc.gameState).Append(" timeScale=").Append(Num(Time.timeScale))
			.Append(" screen=").Append(screens.Count == 0 ? "none" : string.Join("+", screens))
			.Append(" score=").Append(Score.current.ingameTextMesh.text).Append(" high=").Append(Score.current.highScore)
			.Append(" banner=").Append(MobclixAndroid.isBannerVisible ? "shown" : "hidden")
			.Append(" sound=").Append(gc.isSoundOn ? "on" : "off").Append(" volume=").Append(Num(AudioListener.volume))
			.Append(" paused=").Append(AudioListener.pause)
			.Append(" music=").Append(Music(Sounds.current.mainTheme)).Append('/').Append(Music(Sounds.current.ambientTheme))
			.Append(" lax=").Append(Num(TouchInput.current.laxButton.color.a))
			.Append(" feint=").Append(CU_Achievements.current.achievementWindowButton.active ? "button" : "-")
			.Append(CU_Achievements.current.connectingGraphic.gameObject.active ? "+spinner" : "")
			.Append(" flash=").Append(Num(ScreenFlash.current.fadeObjectMaterial.color.a));
		if (EngineHost.exceptions.Count > 0)
		{
			text.Append(" exceptions=").Append(EngineHost.exceptions.Count);
		}
		Bird bird = Bird.current;
		text.Append("\nbird ").Append(Pos(bird.transform.position)).Append(' ').Append(bird.state).Append(" tilt=").Append(Num(bird.transform.localEulerAngles.z))
			.Append(bird.renderer.enabled ? "" : " hidden")
			.Append(bird.animation.IsPlaying("Spawn") ? " Spawn" : bird.animation.IsPlaying("Spawn_NoAd") ? " Spawn_NoAd" : "");
		if (gc.guiScore.active)
		{
			text.Append("\nscore screen: list=").Append(Num(Score.current.typeCounterTransform.localPosition.y));
			foreach (tk2dTextMesh mesh in gc.guiScore.transform.GetComponentsInChildren<tk2dTextMesh>())
			{
				if (mesh.gameObject.active)
				{
					text.Append(' ').Append(mesh.name).Append('=').Append(mesh.text);
				}
			}
		}
		text.Append("\nspawned:");
		foreach (SpawnAble spawnable in (SpawnAble[])UnityEngine.Object.FindObjectsOfType(typeof(SpawnAble)))
		{
			string type = spawnable is PooAble_WeddingGuest ? spawnable.myType + "." + spawnable.counterType : spawnable.myType.ToString();
			text.Append(' ').Append(type).Append(' ').Append(spawnable.state).Append(' ').Append(Pos(spawnable.transform.position)).Append(';');
		}
		return text.ToString();
	}

	private static string Music(AudioSource a_theme)
	{
		return a_theme.isPlaying ? Num(a_theme.volume) : "-";
	}

	private static string Num(float a_value)
	{
		return a_value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	private static string Pos(Vector3 a_position)
	{
		return "(" + a_position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + a_position.y.ToString("0.00", CultureInfo.InvariantCulture) + ")";
	}
}
