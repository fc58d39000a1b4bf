/*
 * Stand-in for the OpenFeint Android plugin and the OpenFeint service (not the real ones): a plain
 * in-memory service. OpenFeintAndroidManager carries the static events the game subscribes, with a
 * method per event that raises it. The Java-side classes that OpenFeintAndroidBinding reaches by
 * name (com.velbenex.openfeint.OpenFeintPlugin, com.openfeint.api.OpenFeint,
 * com.openfeint.api.OpenFeintSettings, com.openfeint.api.ui.Dashboard) keep the signed-in user,
 * achievements (id -> percent) and best scores (leaderboard -> score) and answer each call with
 * the matching event. Nobody is signed in until a dashboard opens, which signs in one local user;
 * a call that needs a user while none is signed in answers with its failed event.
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
	public static event Action<OpenFeintUser> OnUserLoginEvent;
	public static event Action<OpenFeintUser> OnUserLogoutEvent;
	public static event Action OnDashboardAppearEvent;
	public static event Action OnDashboardDisappearEvent;
	public static event Action<List<OpenFeintAchievement>> OnGetAchievementsEvent;
	public static event Action<string> OnGetAchievementsFailedEvent;
	public static event Action<OpenFeintAchievement> OnGetAchievementByIdEvent;
	public static event Action<string, bool> OnIsAchievementUnlockedEvent;
	public static event Action<string, string> OnIsAchievementUnlockedFailedEvent;
	public static event Action<string, bool> OnUnlockAchievementEvent;
	public static event Action<string, string> OnUnlockAchievementFailedEvent;
	public static event Action<string, float> OnUpdateAchievementEvent;
	public static event Action<string, string> OnUpdateAchievementFailedEvent;
	public static event Action<string, bool> OnSubmitScoreEvent;
	public static event Action<string, string> OnSubmitScoreFailedEvent;
	public static event Action<OpenFeintScore> OnGetUserScoreFromLeaderboardIdEvent;
	public static event Action<string, string> OnGetUserScoreFromLeaderboardIdFailedEvent;
	public static event Action<List<OpenFeintScore>> OnGetTopScoresFromLeaderboardIdEvent;
	public static event Action<string, string> OnGetTopScoresFromLeaderboardIdFailedEvent;

	public static void UserLogin(OpenFeintUser a_user)
	{
		if (OnUserLoginEvent != null)
		{
			OnUserLoginEvent(a_user);
		}
	}

	public static void UserLogout(OpenFeintUser a_user)
	{
		if (OnUserLogoutEvent != null)
		{
			OnUserLogoutEvent(a_user);
		}
	}

	public static void DashboardAppear()
	{
		if (OnDashboardAppearEvent != null)
		{
			OnDashboardAppearEvent();
		}
	}

	public static void DashboardDisappear()
	{
		if (OnDashboardDisappearEvent != null)
		{
			OnDashboardDisappearEvent();
		}
	}

	public static void GetAchievements(List<OpenFeintAchievement> a_achievements)
	{
		if (OnGetAchievementsEvent != null)
		{
			OnGetAchievementsEvent(a_achievements);
		}
	}

	public static void GetAchievementsFailed(string a_error)
	{
		if (OnGetAchievementsFailedEvent != null)
		{
			OnGetAchievementsFailedEvent(a_error);
		}
	}

	public static void GetAchievementById(OpenFeintAchievement a_achievement)
	{
		if (OnGetAchievementByIdEvent != null)
		{
			OnGetAchievementByIdEvent(a_achievement);
		}
	}

	public static void IsAchievementUnlocked(string a_achievementId, bool a_isUnlocked)
	{
		if (OnIsAchievementUnlockedEvent != null)
		{
			OnIsAchievementUnlockedEvent(a_achievementId, a_isUnlocked);
		}
	}

	public static void IsAchievementUnlockedFailed(string a_achievementId, string a_error)
	{
		if (OnIsAchievementUnlockedFailedEvent != null)
		{
			OnIsAchievementUnlockedFailedEvent(a_achievementId, a_error);
		}
	}

	public static void UnlockAchievement(string a_achievementId, bool a_isUnlocked)
	{
		if (OnUnlockAchievementEvent != null)
		{
			OnUnlockAchievementEvent(a_achievementId, a_isUnlocked);
		}
	}

	public static void UnlockAchievementFailed(string a_achievementId, string a_error)
	{
		if (OnUnlockAchievementFailedEvent != null)
		{
			OnUnlockAchievementFailedEvent(a_achievementId, a_error);
		}
	}

	public static void UpdateAchievement(string a_achievementId, float a_percentComplete)
	{
		if (OnUpdateAchievementEvent != null)
		{
			OnUpdateAchievementEvent(a_achievementId, a_percentComplete);
		}
	}

	public static void UpdateAchievementFailed(string a_achievementId, string a_error)
	{
		if (OnUpdateAchievementFailedEvent != null)
		{
			OnUpdateAchievementFailedEvent(a_achievementId, a_error);
		}
	}

	public static void SubmitScore(string a_leaderboardId, bool a_isNewHighScore)
	{
		if (OnSubmitScoreEvent != null)
		{
			OnSubmitScoreEvent(a_leaderboardId, a_isNewHighScore);
		}
	}

	public static void SubmitScoreFailed(string a_leaderboardId, string a_error)
	{
		if (OnSubmitScoreFailedEvent != null)
		{
			OnSubmitScoreFailedEvent(a_leaderboardId, a_error);
		}
	}

	public static void GetUserScoreFromLeaderboardId(OpenFeintScore a_score)
	{
		if (OnGetUserScoreFromLeaderboardIdEvent != null)
		{
			OnGetUserScoreFromLeaderboardIdEvent(a_score);
		}
	}

	public static void GetUserScoreFromLeaderboardIdFailed(string a_leaderboardId, string a_error)
	{
		if (OnGetUserScoreFromLeaderboardIdFailedEvent != null)
		{
			OnGetUserScoreFromLeaderboardIdFailedEvent(a_leaderboardId, a_error);
		}
	}

	public static void GetTopScoresFromLeaderboardId(List<OpenFeintScore> a_scores)
	{
		if (OnGetTopScoresFromLeaderboardIdEvent != null)
		{
			OnGetTopScoresFromLeaderboardIdEvent(a_scores);
		}
	}

	public static void GetTopScoresFromLeaderboardIdFailed(string a_leaderboardId, string a_error)
	{
		if (OnGetTopScoresFromLeaderboardIdFailedEvent != null)
		{
			OnGetTopScoresFromLeaderboardIdFailedEvent(a_leaderboardId, a_error);
		}
	}
}

namespace com.openfeint.api
{
	/// <summary>
	/// The settings the binding builds for Init: application name, product key and secret, app id.
	/// </summary>
	public class OpenFeintSettings
	{
		internal readonly string m_name;
		internal readonly string m_key;
		internal readonly string m_secret;
		internal readonly string m_id;

		public OpenFeintSettings(string a_name, string a_key, string a_secret, string a_id)
		{
			m_name = a_name;
			m_key = a_key;
			m_secret = a_secret;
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
	/// through OpenFeintAndroidManager's events. The public fields are the service's memory.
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
				OpenFeintAndroidManager.UserLogin(user);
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
			OpenFeintAndroidManager.DashboardAppear();
			OpenFeintAndroidManager.DashboardDisappear();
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
			OpenFeintAndroidManager.GetTopScoresFromLeaderboardId(list);
		}

		public static void GetUserScoreFromLeaderboardId(string a_userId, string a_leaderboardId)
		{
			long score;
			if (user == null)
			{
				OpenFeintAndroidManager.GetUserScoreFromLeaderboardIdFailed(a_leaderboardId, NO_USER);
			}
			else if (a_userId != user.UserId)
			{
				OpenFeintAndroidManager.GetUserScoreFromLeaderboardIdFailed(a_leaderboardId, "unknown user " + a_userId);
			}
			else if (!scores.TryGetValue(a_leaderboardId, out score))
			{
				OpenFeintAndroidManager.GetUserScoreFromLeaderboardIdFailed(a_leaderboardId, "no score on this leaderboard");
			}
			else
			{
				OpenFeintAndroidManager.GetUserScoreFromLeaderboardId(MakeScore(a_leaderboardId, score));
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
			OpenFeintAndroidManager.GetAchievements(list);
		}

		/// <summary>
		/// An achievement nothing was kept for answers with 0 percent.
		/// </summary>
		public static void GetAchievementById(string a_achievementId)
		{
			float percent;
			achievements.TryGetValue(a_achievementId, out percent);
			OpenFeintAndroidManager.GetAchievementById(MakeAchievement(a_achievementId, percent));
		}

		public static void IsAchievementUnlocked(string a_achievementId)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.IsAchievementUnlockedFailed(a_achievementId, NO_USER);
				return;
			}
			float percent;
			achievements.TryGetValue(a_achievementId, out percent);
			OpenFeintAndroidManager.IsAchievementUnlocked(a_achievementId, percent >= 100f);
		}

		public static void UnlockAchievement(string a_achievementId)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.UnlockAchievementFailed(a_achievementId, NO_USER);
				return;
			}
			achievements[a_achievementId] = 100f;
			OpenFeintAndroidManager.UnlockAchievement(a_achievementId, true);
		}

		public static void UpdateAchievement(string a_achievementId, float a_percentage)
		{
			if (user == null)
			{
				OpenFeintAndroidManager.UpdateAchievementFailed(a_achievementId, NO_USER);
				return;
			}
			achievements[a_achievementId] = a_percentage;
			OpenFeintAndroidManager.UpdateAchievement(a_achievementId, a_percentage);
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
				OpenFeintAndroidManager.SubmitScoreFailed(a_leaderboardId, NO_USER);
				return;
			}
			long best;
			bool isNewHighScore = !scores.TryGetValue(a_leaderboardId, out best) || a_score > best;
			if (isNewHighScore)
			{
				scores[a_leaderboardId] = a_score;
			}
			OpenFeintAndroidManager.SubmitScore(a_leaderboardId, isNewHighScore);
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
