/*
 * Connects a Unity scene object to the OpenFeint Android binding and logs every result it reports.
 * Start builds one shared binding from the inspector-set name, product key, secret and app id,
 * then starts a coroutine that requests the achievement list a tenth of a second later. Results
 * come back through static events on OpenFeintAndroidManager, which OnEnable subscribes and
 * OnDisable unsubscribes, so the handlers run only while the component is enabled. Each handler
 * writes either what it received or the error text to the Unity log. Every call into the binding
 * sits inside a try block, so exceptions are logged rather than thrown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OpenFeintAndroidSampleHandler: MonoBehaviour 
{
	/// <summary>
	/// Set in the inspector and read once in Start; the constructor takes the product key and
	/// secret before the app id, which differs from the order of these fields.
	/// </summary>
	public string OpenFeintAppName;
	public string OpenFeintAppId;
	public string OpenFeintProductKey;
	public string OpenFeintProductSecret;
	/// <summary>
	/// Inspector-filled Id/Title pairs for achievements and leaderboards.
	/// </summary>
	public OpenFeintDef[] AchievementDefs;
	public OpenFeintDef[] LeaderboardDefs;
	
	/// <summary>
	/// Static, so it is shared by every instance of this component; each Start that runs replaces
	/// it, and it stays null until a Start succeeds.
	/// </summary>
	private static OpenFeintAndroidBinding _openFeint	= null;
	
	/// <summary>
	/// Must remove exactly the handlers OnEnable added, because the manager's events are static and
	/// would otherwise keep calling into this component after it is disabled or destroyed.
	/// </summary>
	void OnDisable() 
	{	
		// Game Controlled Login Events
		OpenFeintAndroidManager.OnUserLoginEvent -= OnUserLoginEvent;
		OpenFeintAndroidManager.OnUserLogoutEvent -= OnUserLogoutEvent;
		
		// Achievements
		OpenFeintAndroidManager.OnGetAchievementsEvent -= OnGetAchievementsEvent;
		OpenFeintAndroidManager.OnGetAchievementsFailedEvent -= OnGetAchievementsEventFailed;
		
		// Leaderboards
		OpenFeintAndroidManager.OnSubmitScoreEvent -= OnSubmitScoreEvent;
		OpenFeintAndroidManager.OnSubmitScoreFailedEvent -= OnSubmitScoreEventFailed;
		OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdEvent -= OnGetUserScoreFromLeaderboardIdEvent;
		OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdFailedEvent -= OnGetUserScoreFromLeaderboardIdEventFailed;
		OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdEvent -= OnGetTopScoresFromLeaderboardIdEvent;
		OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdFailedEvent -= OnGetTopScoresFromLeaderboardIdEventFailed;
		
		// Achievements
		OpenFeintAndroidManager.OnIsAchievementUnlockedEvent -= OnIsAchievementUnlockedEvent;
		OpenFeintAndroidManager.OnIsAchievementUnlockedFailedEvent -= OnIsAchievementUnlockedEventFailed;
		OpenFeintAndroidManager.OnUnlockAchievementEvent -= OnUnlockAchievementEvent;
		OpenFeintAndroidManager.OnUnlockAchievementFailedEvent -= OnUnlockAchievementEventFailed;
		OpenFeintAndroidManager.OnUpdateAchievementEvent -= OnUpdateAchievementEvent;
		OpenFeintAndroidManager.OnUpdateAchievementFailedEvent -= OnUpdateAchievementEventFailed;
	}

	/// <summary>
	/// Unity calls this before Start, so the handlers are already attached when the achievement
	/// request from Start completes.
	/// </summary>
	void OnEnable()
	{
		// Game Controlled Login Events
		OpenFeintAndroidManager.OnUserLoginEvent += OnUserLoginEvent;
		OpenFeintAndroidManager.OnUserLogoutEvent += OnUserLogoutEvent;
		
		// Achievements
		OpenFeintAndroidManager.OnGetAchievementsEvent += OnGetAchievementsEvent;
		OpenFeintAndroidManager.OnGetAchievementsFailedEvent += OnGetAchievementsEventFailed;
		
		// Leaderboards
		OpenFeintAndroidManager.OnSubmitScoreEvent += OnSubmitScoreEvent;
		OpenFeintAndroidManager.OnSubmitScoreFailedEvent += OnSubmitScoreEventFailed;
		OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdEvent += OnGetUserScoreFromLeaderboardIdEvent;
		OpenFeintAndroidManager.OnGetUserScoreFromLeaderboardIdFailedEvent += OnGetUserScoreFromLeaderboardIdEventFailed;
		OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdEvent += OnGetTopScoresFromLeaderboardIdEvent;
		OpenFeintAndroidManager.OnGetTopScoresFromLeaderboardIdFailedEvent += OnGetTopScoresFromLeaderboardIdEventFailed;
		
		// Achievements
		OpenFeintAndroidManager.OnIsAchievementUnlockedEvent += OnIsAchievementUnlockedEvent;
		OpenFeintAndroidManager.OnIsAchievementUnlockedFailedEvent += OnIsAchievementUnlockedEventFailed;
		OpenFeintAndroidManager.OnUnlockAchievementEvent += OnUnlockAchievementEvent;
		OpenFeintAndroidManager.OnUnlockAchievementFailedEvent += OnUnlockAchievementEventFailed;
		OpenFeintAndroidManager.OnUpdateAchievementEvent += OnUpdateAchievementEvent;
		OpenFeintAndroidManager.OnUpdateAchievementFailedEvent += OnUpdateAchievementEventFailed;
	}
	
	// Use this for initialization
	void Start () 
	{
		try {
			Debug.Log ("OpenFeintAndroidHandler.Start()");

			// If this constructor throws, the assignment never happens and the field keeps its
			// previous value, which is null on first run.
			_openFeint = new OpenFeintAndroidBinding(
				OpenFeintAppName,
				OpenFeintProductKey,	/* product key */
				OpenFeintProductSecret,	/* product secret */
				OpenFeintAppId,			/* app id */
				0 /* orientation */
			);
			// The request is deferred through a coroutine rather than made here; its result
			// arrives in OnGetAchievementsEvent or OnGetAchievementsEventFailed.
			StartCoroutine(GetAchievements());
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidHandler.Start() Exception: " + ex.Message);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		try {
			// Short-circuit order matters: in the editor, or before the binding exists,
			// isUserLoggedIn and isInitialized are never called.
			if (!Application.isEditor && 
				_openFeint != null &&
				_openFeint.isUserLoggedIn() && 
				_openFeint.isInitialized()) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidHandler.Update() Exception: " + ex.Message);
		}
	}

	public void LaunchDashboard() 
	{
		try {
			// Init runs before every OpenDashboard call. If Start never created the binding, the
			// resulting NullReferenceException is caught and logged below.
			_openFeint.Init();
			_openFeint.OpenDashboard();
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.LaunchDashboard() - Exception: " + ex.Message);
		}
	}
	
	public void ReportAchievementNow(string achievementId, float percentComplete) 
	{
		try {
			// Unlike Update, there is no null test on the binding here, so calling this before
			// Start succeeds ends in the catch block.
			if (!Application.isEditor && 
				_openFeint.isUserLoggedIn() && 
				_openFeint.isInitialized()) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidHandler.ReportScoreNow() - Exception: " + ex.Message);
		}
	}

	public void ReportScoreNow(int score) 
	{
		try {
			// Same guard as ReportAchievementNow: the editor is excluded first, and then the
			// binding must report a logged-in user and initialization.
			if (!Application.isEditor && 
				_openFeint.isUserLoggedIn() && 
				_openFeint.isInitialized()) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidHandler.ReportScoreNow() - Exception: " + ex.Message);
		}
	}
	
	/// <summary>
	/// Runs as a Unity coroutine; the yield gives the freshly built binding a tenth of a second
	/// before the request is sent.
	/// </summary>
	IEnumerator GetAchievements()
	{
		// wait 1/10th second
		yield return new WaitForSeconds(0.1f);
		try {
			_openFeint.GetAchievements();
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidHandler.GetAchievements() - Exception: " + ex.Message);
		}
	}
	
	void OnGetAchievementsEvent(List<OpenFeintAchievement> list)
	{
        try {
			// Both a null list and an empty one fall through to the same log message.
			if (list != null && list.Count > 0) {
				for (int idx = 0;  idx < list.Count; idx++) { 
				}
			} else {
				Debug.Log ("OpenFeintAndroidSampleHandler:OnGetAchievements() - returned empty list");
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnGetAchievements() - Exception: " + ex.Message);
		}
	}
	
	/// <summary>
	/// Called instead of OnGetAchievementsEvent when the request fails; only the error text is
	/// logged.
	/// </summary>
	void OnGetAchievementsEventFailed(string errorMessage)
	{
		Debug.Log ("OpenFeintAndroidSampleHandler.OnGetAchievementsFailed() - Error: " + errorMessage);
	}


	void OnGetTopScoresFromLeaderboardIdEvent(List<OpenFeintScore> scores)
	{
        try {
			// A null or empty list logs a single "No Scores Returned" line; otherwise one line is
			// logged per score, for example three scores give three lines.
			if (scores != null && scores.Count > 0) {
				foreach (var score in scores) {
					Debug.Log(
						String.Format(
						"OpenFeintAndroidSampleHandler.OnGetTopScoresFromLeaderboardId() - LeaderboardId={0}, UserName={1}, GamerScore={2}", 
						score.LeaderboardId.ToString(), 
						score.UserName, 
						score.GamerScore.ToString()
					));
				}
			} else {
				Debug.Log("OpenFeintAndroidSampleHandler.OnGetTopScoresFromLeaderboardId() - No Scores Returned");
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnGetTopScoresFromLeaderboardId() Exception: " + ex.Message);
		}
	}
	
	void OnGetTopScoresFromLeaderboardIdEventFailed(string leaderboardId, string errorMessage)
	{
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnGetTopScoresFromLeaderboardIdFailed() - LeaderboardId {0} - error={1}",leaderboardId,errorMessage));
	}
	
	void OnGetUserScoreFromLeaderboardIdEvent(OpenFeintScore score)
	{
		// Defaults keep the log line printable when the event delivers null, which is logged as
		// leaderboard "??????" with score 0.
		string leaderboardId = "??????";
		int gamerScore = 0;
		if (score != null) {
			leaderboardId = score.LeaderboardId;
			gamerScore = score.GamerScore;
		}
		
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnGetUserScoreFromLeaderboardId() - Leaderboard {0} - Score={1}",leaderboardId,gamerScore.ToString()));
        
        try  
		{
			if (score != null) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnGetUserScoreFromLeaderboardId() Exception: " + ex.Message);
		}
	}

	void OnGetUserScoreFromLeaderboardIdEventFailed(string leaderboardId, string errorMessage)
	{
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnGetUserScoreFromLeaderboardIdFailed() - LeaderboardId {0} - error={1}",leaderboardId,errorMessage));
	}
	
	/// <summary>
	/// Reports the answer to an unlock query. The value is logged before the try block, so it is
	/// logged even when achievementId is null or empty.
	/// </summary>
	void OnIsAchievementUnlockedEvent(string achievementId, bool isUnlocked)
	{
		Debug.Log(
			String.Format(
				"OpenFeintAndroidSampleHandler.OnIsAchievementUnlocked() - AchievementId {0}, IsUnlocked {1}",
				achievementId,
				isUnlocked.ToString()
			)
		);
		try  
		{
			if (!String.IsNullOrEmpty(achievementId)) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnIsAchievementUnlocked() Exception: " + ex.Message);
		}
	}
	
	void OnIsAchievementUnlockedEventFailed(string achievementId, string errorMessage)
	{
		Debug.Log(
			String.Format(
				"OpenFeintAndroidSampleHandler.OnIsAchievementUnlockedFailed() - AchievementId {0} - error={1}",
				achievementId,
				errorMessage
			)
		);
	}

	/// <summary>
	/// Receives the leaderboard id and whether the submitted score became a new high score; both
	/// are logged.
	/// </summary>
	void OnSubmitScoreEvent(string leaderboardId, bool isNewHighScore)
	{
		Debug.Log(
			String.Format(
			"OpenFeintAndroidSampleHandler.OnSubmitScore() - Leaderboard {0} - isNewHighScore={1}",
			leaderboardId,
			isNewHighScore.ToString()
			)
		);
		try  
		{
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnSubmitScore() Exception: " + ex.Message);
		}
	}
	
	void OnSubmitScoreEventFailed(string leaderboardId, string errorMessage)
	{
		Debug.Log(
			String.Format("OpenFeintAndroidSampleHandler.OnSubmitScoreFailed() - Leaderboard {0} - error={1}",
				leaderboardId,
				errorMessage
			)
		);
	}
	
	/// <summary>
	/// Logs the id and unlock flag delivered after an unlock request succeeds.
	/// </summary>
	void OnUnlockAchievementEvent(string achievementId, bool isUnlocked)
	{
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnUnlockAchievement() - AchievementId {0}, IsUnlocked {1}",
			achievementId,
			isUnlocked.ToString()
		));

		try  
		{
			if (!String.IsNullOrEmpty(achievementId)) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnIsAchievementUnlocked() Exception: " + ex.Message);
		}
	}

	void OnUnlockAchievementEventFailed(string achievementId, string errorMessage)
	{
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnUnlockAchievementFailed() - AchievementId {0} - error={1}", achievementId, errorMessage));
	}
	
	void OnUpdateAchievementEvent(string achievementId, float percentComplete)
	{
		// ToString is called on achievementId here, so a null id throws a NullReferenceException
		// outside the try block and reaches Unity's handler instead of the logged catch.
		Debug.Log(
			String.Format(
				"OpenFeintAndroidSampleHandler.OnUpdateAchievement() - AchievementId {0}, PercentComplete {1}",
				achievementId.ToString(),
				percentComplete.ToString()
			)
		);
		
		try  
		{
			if (!String.IsNullOrEmpty(achievementId)) {
			}
		} catch (System.Exception ex) {
			Debug.Log ("OpenFeintAndroidSampleHandler.OnIsAchievementUnlocked() Exception: " + ex.Message);
		}
	}
	
	void OnUpdateAchievementEventFailed(string achievementId, string errorMessage)
	{   
		Debug.Log(String.Format("OpenFeintAndroidSampleHandler.OnUpdateAchievementFailed() - AchievementId {0} - error={1}",
			achievementId, 
			errorMessage
		));
	}
	
	/// <summary>
	/// Builds the log line straight from the user's id and name fields.
	/// </summary>
	void OnUserLoginEvent(OpenFeintUser user)
	{
        Debug.Log("User Id: " + user.UserId + ", Name: " + user.UserName + " logged in.");
	}
	
	/// <summary>
	/// Mirrors OnUserLoginEvent for the logout event.
	/// </summary>
	void OnUserLogoutEvent(OpenFeintUser user)
	{
        Debug.Log("User Id: " + user.UserId + ", Name: " + user.UserName + " logged out.");
	}
}
