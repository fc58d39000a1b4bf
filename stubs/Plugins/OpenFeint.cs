/*
 * Stand-in for the OpenFeint Android plugin and the OpenFeint service (not the real ones): a plain
 * in-memory service. OpenFeintAndroidManager carries the static callbacks the game subscribes; the
 * service calls them to answer. The Java-side classes that OpenFeintAndroidBinding reaches by
 * name (com.velbenex.openfeint.OpenFeintPlugin, com.openfeint.api.OpenFeint,
 * com.openfeint.api.OpenFeintSettings, com.openfeint.api.ui.Dashboard) keep the signed-in user,
 * achievements (id -> percent) and best scores (leaderboard -> score) and answer each call with
 * the matching callback. Nobody is signed in until a dashboard opens, which signs in one local user;
 * a call that needs a user while none is signed in answers with its failed callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintUser
{
	public string UserId;
	public string UserName;
}

public class OpenFeintScore
{
	public string LeaderboardId;
	public string UserName;
	public int GamerScore;
}

public static class OpenFeintAndroidManager
{
	public static Action<OpenFeintUser> OnUserLoginEvent;
	public static Action<OpenFeintUser> OnUserLogoutEvent;
	public static Action OnDashboardAppearEvent;
	public static Action OnDashboardDisappearEvent;
	public static Action<List<OpenFeintAchievement>> OnGetAchievementsEvent;
	public static Action<string> OnGetAchievementsFailedEvent;
	public static Action<OpenFeintAchievement> OnGetAchievementByIdEvent;
	public static Action<string, bool> OnIsAchievementUnlockedEvent;
	public static Action<string, string> OnIsAchievementUnlockedFailedEvent;
	public static Action<string, bool> OnUnlockAchievementEvent;
	public static Action<string, string> OnUnlockAchievementFailedEvent;
	public static Action<string, float> OnUpdateAchievementEvent;
	public static Action<string, string> OnUpdateAchievementFailedEvent;
	public static Action<string, bool> OnSubmitScoreEvent;
	public static Action<string, string> OnSubmitScoreFailedEvent;
	public static Action<OpenFeintScore> OnGetUserScoreFromLeaderboardIdEvent;
	public static Action<string, string> OnGetUserScoreFromLeaderboardIdFailedEvent;
	public static Action<List<OpenFeintScore>> OnGetTopScoresFromLeaderboardIdEvent;
	public static Action<string, string> OnGetTopScoresFromLeaderboardIdFailedEvent;
}

namespace com.openfeint.api
{
	/// <summary>
	/// The settings the binding builds for Init; the application name and app id are kept.
	/// </summary>
	public class OpenFeintSettings
	{
		internal readonly string m_name;
		internal readonly string m_id;

		public OpenFeintSettings(string a_name, string a_key, string a_secret, string a_id)
		{
			m_name = a_name;
			m_id = a_id;
		}
	}

	public static class OpenFeint
	{
		public static bool isUserLoggedIn()
		{
			return global::com.velbenex.openfeint.OpenFeintPlugin.user != null;
		}
	}
}

namespace com.openfeint.api.ui
{
	public static class Dashboard
	{
		public static void open()
		{
			global::com.velbenex.openfeint.OpenFeintPlugin.ShowDashboard("dashboard");
		}

		public static void openLeaderboard(string a_leaderboardId)
		{
			global::com.velbenex.openfeint.OpenFeintPlugin.ShowDashboard("leaderboard " + a_leaderboardId);
		}
	}
}

namespace com.velbenex.openfeint
{
	using OpenFeintSettings = global::com.openfeint.api.OpenFeintSettings;

	/// <summary>
	/// The plugin's Java class: one static method per call of OpenFeintAndroidBinding, answering
	/// through OpenFeintAndroidManager's callbacks. The public fields are the service's memory.
	/// </summary>
	public static class OpenFeintPlugin
	{
		private const string NO_USER = "no user is signed in";

		/// <summary>Settings given to the last Init, null before.</summary>
		public static OpenFeintSettings settings;
		/// <summary>The signed-in user, null until a dashboard opens.</summary>
		public static OpenFeintUser user;
		/// <summary>Kept achievements: id -> percent complete.</summary>
		public static Dictionary<string, float> achievements = new Dictionary<string, float>();
		/// <summary>Kept scores: leaderboard id -> best score.</summary>
		public static Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void Init(OpenFeintSettings a_settings, int a_orientation)
		{
			settings = a_settings;
			Debug.Log("OpenFeint: Init " + a_settings.m_name + " (app " + a_settings.m_id + ", orientation " + a_orientation + ")");
		}

		/// <summary>
		/// Opening any dashboard signs in one local user if none is, logs what the dashboard shows
		/// (the user, kept achievements and best scores), then the dashboard appears and, there
		/// being no screen to show it on, disappears again.
		/// </summary>
		internal static void ShowDashboard(string a_what)
		{
			if (user == null)
			{
				user = new OpenFeintUser();
				user.UserId = "1";
				user.UserName = "LocalPlayer";
				OpenFeintAndroidManager.OnUserLoginEvent?.Invoke(user);
			}
			Debug.Log("OpenFeint: " + a_what + " opened");
			Debug.Log("OpenFeint: user " + user.UserName);
			foreach (KeyValuePair<string, float> kept in achievements)
			{
				Debug.Log("OpenFeint: achievement " + kept.Key + " " + kept.Value + "%");
			}
			foreach (KeyValuePair<string, long> kept in scores)
			{
				Debug.Log("OpenFeint: leaderboard " + kept.Key + " best " + kept.Value);
			}
			OpenFeintAndroidManager.OnDashboardAppearEvent?.Invoke();
			OpenFeintAndroidManager.OnDashboardDisappearEvent?.Invoke();
		}

		public static void LaunchDashboard()
		{
			ShowDashboard("dashboard");
		}

		public static void LaunchLeaderboards()
		{
			ShowDashboard("leaderboards");
		}

		public static void LaunchAchievements()
		{
			ShowDashboard("achievements");
		}

		public static void GetTopScoresFromLeaderboardId(string a_leaderboardId)
		{
			List<OpenFeintScore> list = new List<OpenFeintScore>();
			long score;
			if (user != null && scores.TryGetValue(a_leaderboardId, out score))
			{
				list.Add(MakeScore(a_leaderboardId, score));
			}
			OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdEvent?.Invoke(list);
		}

		public static void GetUserScoreFromLeaderboardId(string a_userId, string a_leaderboardId)
		{
			long score;
			if (user == null)
			{
				OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdFailedEvent?.Invoke(a_leaderboardId, NO_USER);
			}
			else if (a_userId != user.UserId)
			{
				OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdFailedEvent?.Invoke(a_leaderboardId, "unknown user " + a_userId);
			}
			else if (!scores.TryGetValue(a_leaderboardId, out score))
			{
				OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdFailedEvent?.Invoke(a_leaderboardId, "no score on this leaderboard");
			}
			else
			{
				OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdEvent?.Invoke(MakeScore(a_leaderboardId, score));
			}
		}

		public static void SubmitHighScore(long a_highScore, string a_displayText, string a_leaderboardId, bool a_silent)
		{
			KeepScore(a_leaderboardId, a_highScore);
		}

		public static void SubmitScore(string a_leaderboardId, int a_score)
		{
			KeepScore(a_leaderboardId, a_score);
		}

		public static void SubmitAchievement(int a_achievementId)
		{
			UnlockAchievement(a_achievementId.ToString());
		}

		public static void GetAchievements()
		{
			List<OpenFeintAchievement> list = new List<OpenFeintAchievement>();
			foreach (KeyValuePair<string, float> kept in achievements)
			{
				list.Add(MakeAchievement(kept.Key, kept.Value));
			}
			OpenFeintAndroidManager.OnGetAchievementsEvent?.Invoke(list);
		}

		/// <summary>
		/// An achievement nothing was kept for answers with 0 percent.
		/// </summary>
		public static void GetAchievementById(string a_achievementId)
		{
			float percent;
			achievements.TryGetValue(a_achievementId, out percent);
			OpenFeintAndroidManager.OnGetAchievementByIdEvent?.Invoke(MakeAchievement(a_achievementId, percent));
		}

		public static void IsAchievementUnlocked(string a_achievementId)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.OnIsAchievementUnlockedFailedEvent?.Invoke(a_achievementId, NO_USER);
				return;
			}
			float percent;
			achievements.TryGetValue(a_achievementId, out percent);
			OpenFeintAndroidManager.OnIsAchievementUnlockedEvent?.Invoke(a_achievementId, percent >= 100f);
		}

		public static void UnlockAchievement(string a_achievementId)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.OnUnlockAchievementFailedEvent?.Invoke(a_achievementId, NO_USER);
				return;
			}
			achievements[a_achievementId] = 100f;
			OpenFeintAndroidManager.OnUnlockAchievementEvent?.Invoke(a_achievementId, true);
		}

		public static void UpdateAchievement(string a_achievementId, float a_percentage)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.OnUpdateAchievementFailedEvent?.Invoke(a_achievementId, NO_USER);
				return;
			}
			achievements[a_achievementId] = a_percentage;
			OpenFeintAndroidManager.OnUpdateAchievementEvent?.Invoke(a_achievementId, a_percentage);
		}

		public static void InGameNotification(string a_text, string a_imageName)
		{
			Debug.Log("OpenFeint notification: " + a_text);
		}

		public static void SendSocialNotification(string a_text, string a_imageName)
		{
			Debug.Log("OpenFeint social notification: " + a_text);
		}

		/// <summary>
		/// Keeps the score if it beats the kept one and answers whether it did.
		/// </summary>
		private static void KeepScore(string a_leaderboardId, long a_score)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.OnSubmitScoreFailedEvent?.Invoke(a_leaderboardId, NO_USER);
				return;
			}
			long best;
			bool isNewHighScore = !scores.TryGetValue(a_leaderboardId, out best) || a_score > best;
			if (isNewHighScore)
			{
				scores[a_leaderboardId] = a_score;
			}
			OpenFeintAndroidManager.OnSubmitScoreEvent?.Invoke(a_leaderboardId, isNewHighScore);
		}

		private static OpenFeintScore MakeScore(string a_leaderboardId, long a_score)
		{
			OpenFeintScore score = new OpenFeintScore();
			score.LeaderboardId = a_leaderboardId;
			score.UserName = user.UserName;
			score.GamerScore = (int)Math.Min(a_score, int.MaxValue);
			return score;
		}

		private static OpenFeintAchievement MakeAchievement(string a_id, float a_percent)
		{
			return new OpenFeintAchievement(a_id, a_id, "", 0, a_percent);
		}
	}
}
