/*
 * Test helpers: a new game on the example's main scene (the start's own scene code), with the
 * stand-in services and the saved PlayerPrefs emptied, and a capture of what the game logs.
 */
using System;
using System.IO;
using UnityEngine;
using com.velbenex.openfeint;

public static class Play
{
	/// <summary>
	/// Builds the main scene with the stand-in services emptied; no frame has run yet.
	/// </summary>
	public static void Build(bool a_keepSavedPrefs = false)
	{
		if (!a_keepSavedPrefs)
		{
			File.Delete(EngineHost.PlayerPrefsFile);
		}
		OpenFeintPlugin.user = null;
		OpenFeintPlugin.achievements.Clear();
		OpenFeintPlugin.scores.Clear();
		EtceteraAndroid.reviewRequestCount = 0;
		MobclixAndroid.fullScreenAdsShown = 0;
		MobclixAndroid.isBannerVisible = false;
		MainScene.Build();
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Plays the launch until the start screen shows and the bird's spawn clip has ended.
	/// </summary>
	public static void NewGame(bool a_keepSavedPrefs = false)
	{
		Build(a_keepSavedPrefs);
		Player.Wait(2.1f);
	}

	/// <summary>
	/// Taps btn_Start and plays the drop interval's first half second; a quiet round has the
	/// spawner stopped, so only what a test spawns is there.
	/// </summary>
	public static void StartRound(bool a_quiet = true)
	{
		Player.Tap("btn_Start");
		if (a_quiet)
		{
			Spawner.current.OnStopSpawning();
			Spawner.current.ForceReturnAll();
		}
		Player.Wait(0.5f);
	}

	/// <summary>
	/// Spawns a pooled object of that type, as the spawner does, already scrolled in to x.
	/// </summary>
	public static SpawnAble Spawn(Spawner.spawnObjectTypes a_type, float a_x = 1f)
	{
		Transform pools = Spawner.current.transform;
		for (int i = 0; i < pools.childCount; i++)
		{
			SpawnAble spawnable = pools.GetChild(i).GetComponent<SpawnAble>();
			if (spawnable.myType == a_type && spawnable.state == SpawnAble.State.READYTOSPAWN)
			{
				spawnable.OnSpawn();
				Vector3 position = spawnable.transform.position;
				position.x = a_x;
				spawnable.transform.position = position;
				return spawnable;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts the bird, still, above the target, ahead by the way the target scrolls while a drop
	/// falls, then taps the drop button and lets the drop land and the drop interval pass.
	/// </summary>
	public static void DropOn(Component a_target)
	{
		Bird bird = Bird.current;
		Poo poo = bird.pooPrefab.GetComponent<Poo>();
		float top = a_target.transform.position.y + ((BoxCollider)a_target.collider).size.y / 2f;
		float fallTime = (0.3f - top) / poo.fallSpeed;
		float scroll = Spawner.current.groundSpeed * Spawner.current.groundObjectSize * fallTime;
		bird.transform.position = new Vector3(a_target.transform.position.x - scroll, 0.3f, 0f);
		bird.rigidbody.velocity = Vector3.zero;
		Player.Tap("DropBtn");
		Player.Wait(System.Math.Max(fallTime + 0.1f, 0.5f));
	}

	/// <summary>
	/// Flies the bird into the floor and waits for the score screen.
	/// </summary>
	public static void Die()
	{
		Player.Hold(2f, "BottomBtn");
		Player.Wait(3.5f);
	}

	public static int ActivePoos()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Poo)).Length;
	}
}

/// <summary>
/// Everything written to standard output (every Debug.Log line) while it lives.
/// </summary>
public sealed class LogCapture : IDisposable
{
	private readonly TextWriter m_previous = Console.Out;
	private readonly StringWriter m_writer = new StringWriter();

	public LogCapture()
	{
		Console.SetOut(m_writer);
	}

	public string Text
	{
		get { return m_writer.ToString(); }
	}

	public void Dispose()
	{
		Console.SetOut(m_previous);
	}
}
