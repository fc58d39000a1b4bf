/*
 * Job 24: the OpenFeint sample handler and the binding, answered by the service stand-in through
 * OpenFeintAndroidManager's events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.velbenex.openfeint;

public class OpenFeintTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test and empties the
	/// engine and the plugin's user, achievements and scores; without it a login or score from one
	/// test would carry into the next, for example making the isUserLoggedIn check at the start of
	/// the second test true.
	/// </summary>
	public OpenFeintTests()
	{
		EngineHost.Reset();
		OpenFeintPlugin.user = null;
		OpenFeintPlugin.achievements.Clear();
		OpenFeintPlugin.scores.Clear();
	}

	[Fact]
	public void Sample_handler_fetches_achievements_launches_the_dashboard_and_logs_the_events()
	{
		// The app name is set before any frame runs, because the log check below expects it in the
		// init line.
		OpenFeintAndroidSampleHandler handler = new GameObject("handler").AddComponent<OpenFeintAndroidSampleHandler>();
		handler.OpenFeintAppName = "Sample";
		using (LogCapture log = new LogCapture())
		{
			// Eleven frames are played before the log is read; by then the handler must have
			// logged its init with the app name and an empty achievement list, which is empty
			// because the constructor cleared it.
			EngineHost.Frame(1f / 60f);
			for (int i = 0; i < 10; i++)
			{
				EngineHost.Frame(1f / 60f);
			}
			Assert.Contains("OpenFeint: Init Sample", log.Text);
			Assert.Contains("OnGetAchievements() - returned empty list", log.Text);

			// No user is signed in yet, so launching the dashboard is expected to log the login of
			// user 1, LocalPlayer.
			handler.LaunchDashboard();
			Assert.Contains("User Id: 1, Name: LocalPlayer logged in.", log.Text);

			// This binding is a new one, not one the handler made, yet the handler logs its
			// answer, so answers reach the handler through the manager's static events and not
			// through a binding instance.
			new OpenFeintAndroidBinding("Sample", "k", "s", "i", 0).SubmitScore("board", 10);
			Assert.Contains("OnSubmitScore() - Leaderboard board - isNewHighScore=True", log.Text);

			// A disabled handler must stop logging; the second score, 20, beats 10 and would also
			// log isNewHighScore=True, so two matching pieces after the split would fail
			// Assert.Single.
			handler.enabled = false;
			new OpenFeintAndroidBinding("Sample", "k", "s", "i", 0).SubmitScore("board", 20);
			Assert.Single(log.Text.Split("OnSubmitScore()"), part => part.Contains("isNewHighScore=True"));
		}
	}

	[Fact]
	public void Every_binding_call_reaches_the_service_and_comes_back_as_a_manager_event()
	{
		// Each manager event appends one line here, so the list records both which events fired
		// and their order, checked in full below.
		List<string> events = new List<string>();
		Action<OpenFeintUser> login = u => events.Add("login " + u.UserName);
		Action appear = () => events.Add("appear");
		Action<string, bool> unlock = (id, done) => events.Add("unlock " + id + " " + done);
		Action<string, string> unlockFailed = (id, error) => events.Add("unlock failed " + id);
		Action<string, float> update = (id, pct) => events.Add("update " + id + " " + pct);
		Action<string, bool> isUnlocked = (id, done) => events.Add("is unlocked " + id + " " + done);
		Action<List<OpenFeintAchievement>> achievements = list => events.Add("achievements " + list.Count);
		Action<OpenFeintAchievement> byId = a => events.Add("achievement " + a.Id + " " + a.PercentComplete);
		Action<string, bool> submit = (board, best) => events.Add("submit " + board + " " + best);
		Action<OpenFeintScore> userScore = s => events.Add("user score " + s.GamerScore);
		Action<List<OpenFeintScore>> topScores = list => events.Add("top " + list[0].GamerScore);
		// The events are static and outlive this test, so every subscription is removed in the
		// finally block even when an assertion fails.
		OpenFeintAndroidManager.OnUserLoginEvent += login;
		OpenFeintAndroidManager.OnDashboardAppearEvent += appear;
		OpenFeintAndroidManager.OnUnlockAchievementEvent += unlock;
		OpenFeintAndroidManager.OnUnlockAchievementFailedEvent += unlockFailed;
		OpenFeintAndroidManager.OnUpdateAchievementEvent += update;
		OpenFeintAndroidManager.OnIsAchievementUnlockedEvent += isUnlocked;
		OpenFeintAndroidManager.OnGetAchievementsEvent += achievements;
		OpenFeintAndroidManager.OnGetAchievementByIdEvent += byId;
		OpenFeintAndroidManager.OnSubmitScoreEvent += submit;
		OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdEvent += userScore;
		OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdEvent += topScores;
		try
		{
			OpenFeintAndroidBinding binding = new OpenFeintAndroidBinding("Sample", "k", "s", "i", 0);
			Assert.True(binding.isInitialized());
			// The constructor cleared the user, so a fresh binding is initialized but nobody is
			// signed in.
			Assert.False(binding.isUserLoggedIn());
			// Unlocking before sign-in is expected to come back as a failure, the first entry of
			// the expected list.
			binding.UnlockAchievement("7");
			// Opening the dashboard signs in LocalPlayer and raises one appear event; the four
			// launch calls below add the other four.
			binding.OpenDashboard();
			Assert.True(binding.isUserLoggedIn());
			binding.LaunchDashboard();
			binding.LaunchLeaderboards();
			binding.LaunchAchievements();
			binding.LaunchDashboardWithLeaderboardID("board");
			// The same id that failed before sign-in now unlocks.
			binding.UnlockAchievement("7");
			binding.SubmitAchievement(8);
			// 50 percent is an update, not an unlock, so the check on id 9 right after expects
			// False.
			binding.UpdateAchievement("9", 50f);
			binding.IsAchievementUnlocked("9");
			binding.GetAchievements();
			binding.GetAchievementById("9");
			// The first score, 100, is a new best (True), 50 is not (False), and the high score of
			// 200 is again a best, which the user and top score queries then both report.
			binding.SubmitScore("board", 100);
			binding.SubmitScore("board", 50);
			binding.SubmitHighScore(200, "200", "board", true);
			binding.GetUserScoreFromLeaderboardId("1", "board");
			binding.GetTopScoresFromLeaderboardId("board");
			// The notification and Dispose calls raise no event, so the expected list ends with
			// the top scores.
			binding.InGameNotification("hello", "icon");
			binding.Dispose();

			Assert.Equal(new string[]
			{
				"unlock failed 7", "login LocalPlayer", "appear", "appear", "appear", "appear", "appear",
				"unlock 7 True", "unlock 8 True", "update 9 50", "is unlocked 9 False", "achievements 3", "achievement 9 50",
				"submit board True", "submit board False", "submit board True", "user score 200", "top 200"
			}, events);
		}
		finally
		{
			OpenFeintAndroidManager.OnUserLoginEvent -= login;
			OpenFeintAndroidManager.OnDashboardAppearEvent -= appear;
			OpenFeintAndroidManager.OnUnlockAchievementEvent -= unlock;
			OpenFeintAndroidManager.OnUnlockAchievementFailedEvent -= unlockFailed;
			OpenFeintAndroidManager.OnUpdateAchievementEvent -= update;
			OpenFeintAndroidManager.OnIsAchievementUnlockedEvent -= isUnlocked;
			OpenFeintAndroidManager.OnGetAchievementsEvent -= achievements;
			OpenFeintAndroidManager.OnGetAchievementByIdEvent -= byId;
			OpenFeintAndroidManager.OnSubmitScoreEvent -= submit;
			OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdEvent -= userScore;
			OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdEvent -= topScores;
		}
	}
}
