/*
 * Wraps the Android OpenFeint Java classes so Unity code can start the service, check login, open
 * dashboard screens, submit scores and achievements, and post notifications. The constructor
 * stores credentials and orientation, then calls Init at once, which hands a settings object to
 * the plugin only when no user is logged in and no earlier Init succeeded. Every other call
 * returns early off Android, then forwards its arguments to a static Java method on one of three
 * shared class handles.
 */
using System;
using UnityEngine;

public class OpenFeintAndroidBinding : IDisposable
{
    /// <summary>
    /// Set only after an Init attempt finishes without throwing, so after one success later Init
    /// calls skip the Java setup.
    /// </summary>
    private bool _calledInit = false;
    private string _ofAppName;
    private string _ofKey;
    private string _ofSecret;
    private string _ofId;
    /// <summary>
    /// Stored only to be handed to the plugin's Init call; nothing here reads its value.
    /// </summary>
    private int _orientation;

    /// <summary>
    /// Field initializers run before the constructor body, so these handles exist before Init uses
    /// them and are shared by every method until Dispose.
    /// </summary>
    private AndroidJavaClass cls_OpenFeintPlugin = new AndroidJavaClass("com.velbenex.openfeint.OpenFeintPlugin");
    private AndroidJavaClass cls_OpenFeint = new AndroidJavaClass("com.openfeint.api.OpenFeint");
    private AndroidJavaClass cls_Dashboard = new AndroidJavaClass("com.openfeint.api.ui.Dashboard");

    public OpenFeintAndroidBinding(string name, string key, string secret, string id, int orientation)
    {
        _ofAppName = name;
        _ofKey = key;
        _ofSecret = secret;
        _ofId = id;
        _orientation = orientation;

        // Init runs with the values just stored; the fields have no setters, so credentials and
        // orientation are fixed once the object is built.
        Init();
    }

    /// <summary>
    /// Initialize Openfeint
    /// </summary>
    public void Init()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        try
        {
            // Setup is skipped when a user is already logged in; for example, a binding created
            // while logged in still marks itself initialized without sending settings.
            if (!isUserLoggedIn() && !isInitialized())
            {
                // The using block releases the Java settings object as soon as the plugin call
                // returns.
                using (var arg = new AndroidJavaObject("com.openfeint.api.OpenFeintSettings", _ofAppName, _ofKey, _ofSecret, _ofId))
                {
					cls_OpenFeintPlugin.CallStatic("Init", arg, _orientation);
                }
            }
            // Reached even when setup was skipped. An exception jumps past this line into the
            // empty catch, leaving the flag false so a later Init call tries again.
            _calledInit = true;
        }
        catch
        {
		}


    }

    /// <summary>
    /// Is Openfeint initialized?
    /// </summary>
    public Boolean isInitialized()
    {
        if (Application.platform != RuntimePlatform.Android)
            return false;

        return _calledInit;
    }

    /// <summary>
    /// Is the user logged in?
    /// </summary>
    public bool isUserLoggedIn()
    {
        if (Application.platform != RuntimePlatform.Android)
            return false;

        var result = cls_OpenFeint.CallStatic<bool>("isUserLoggedIn");
        // A Java exception from the call stays pending in JNI and the returned value is
        // meaningless, so it is cleared here and reported as not logged in, which also steers Init
        // into its setup path.
        if(AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
        {
            AndroidJNI.ExceptionClear();
            return false;
        }
        return result;
    }

    /// <summary>
    /// Open the OpenFeint dashboard
    /// </summary>
    public void OpenDashboard()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Goes to the OpenFeint Dashboard class directly, whereas LaunchDashboard goes through the
        // plugin class.
        cls_Dashboard.CallStatic("open");
    }

    /// <summary>
    /// Launch the OpenFeint dashboard
    /// </summary>
    public void LaunchDashboard()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        cls_OpenFeintPlugin.CallStatic("LaunchDashboard");
    }

    /// <summary>
    /// Launch the OpenFeint dashboard with a given leaderboardID
    /// </summary>
    public void LaunchDashboardWithLeaderboardID(string leaderboard)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Bypasses the plugin and passes the leaderboard string straight to the Dashboard class.
        cls_Dashboard.CallStatic("openLeaderboard", leaderboard);
    }

    /// <summary>
    /// Launch the OpenFeint dashboard with the leaderboards screen shown
    /// </summary>
    public void LaunchLeaderboards()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        
        cls_OpenFeintPlugin.CallStatic("LaunchLeaderboards");
    }
	
	/// <summary>
    /// Launch the OpenFeint dashboard with the achievements screen shown
    /// </summary>
	public void LaunchAchievements()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        
        cls_OpenFeintPlugin.CallStatic("LaunchAchievements");
    }

    /// <summary>
    /// Get the top scores within a leaderboard
    /// </summary>
    public void GetTopScoresFromLeaderboardId(string leaderboardId)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Returns nothing; whatever the Java method fetches is not passed back through this
        // binding.
        cls_OpenFeintPlugin.CallStatic("GetTopScoresFromLeaderboardId", leaderboardId);
    }

    /// <summary>
    /// Get the rank and score for a userId on a leaderboardId
    /// </summary>
    public void GetUserScoreFromLeaderboardId(string userId, string leaderboardId)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        cls_OpenFeintPlugin.CallStatic("GetUserScoreFromLeaderboardId", userId, leaderboardId);
    }

    /// <summary>
    /// Sumbit a HIgh Score
    /// </summary>
    public void SubmitHighScore(long highscore, string displayText, string leaderBoardId, bool silent)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
		
		// The C# long and bool map to Java long and boolean, so the plugin needs a static
		// SubmitHighScore taking long, String, String, boolean in that order.
		cls_OpenFeintPlugin.CallStatic("SubmitHighScore", highscore, displayText, leaderBoardId, silent);
    }
	
	/// <summary>
    /// Sumbit a Score
    /// </summary>
	public void SubmitScore(string leaderboard, int score)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		// Unlike SubmitHighScore, the leaderboard comes first and the score is a 32-bit int.
		cls_OpenFeintPlugin.CallStatic("SubmitScore", leaderboard, score);
	}
	
	/// <summary>
    /// Submit an Achievement
    /// </summary>
	public void SubmitAchievement(int achievementID)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("SubmitAchievement", achievementID);
	}
	
	/// <summary>
    /// Get list of Achievements
    /// </summary>
	public void GetAchievements()
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("GetAchievements");
	}
	
	/// <summary>
    /// Get an achievement
    /// </summary>
	public void GetAchievementById(string achievementId)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("GetAchievementById", achievementId);
	}
	
	/// <summary>
    /// Check to see if an Achievement has been unlocked
    /// </summary>
	public void IsAchievementUnlocked(string achievementId)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("IsAchievementUnlocked", achievementId);
	}
	
	/// <summary>
    /// Unlock an achievement
    /// </summary>
	public void UnlockAchievement(string achievementId)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("UnlockAchievement", achievementId);
	}
	
	/// <summary>
    /// Update the progress on an achievement
    /// </summary>
	public void UpdateAchievement(string achievementId, float percentage)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		// The percentage is sent as a Java float with no range check here.
		cls_OpenFeintPlugin.CallStatic("UpdateAchievement", achievementId, percentage);
	}
	
	/// <summary>
    /// In Game Notification
    /// </summary>
	public void InGameNotification(string text, string imageName)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("InGameNotification", text, imageName);
	}
	
	/// <summary>
    /// Send Social Notification
    /// </summary>
	public void SendSocialNotification(string text, string imageName)
    {
		if (Application.platform != RuntimePlatform.Android)
            return;
		
		cls_OpenFeintPlugin.CallStatic("SendSocialNotification", text, imageName);
	}
	

    public void Dispose()
    {
        // The other methods keep using these same handles, so the instance is finished once this
        // runs.
        cls_OpenFeintPlugin.Dispose();
        cls_OpenFeint.Dispose();
        cls_Dashboard.Dispose();
    }
}
