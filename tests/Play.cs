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
	/// Builds the main scene and plays the launch until the start screen shows.
	/// </summary>
	public static void NewGame(bool a_keepSavedPrefs = false)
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
		MainScene.Build();
		Player.Wait(1.2f);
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
