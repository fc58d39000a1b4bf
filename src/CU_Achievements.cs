/*
 * Wraps the OpenFeint Android binding so game code can unlock achievements, submit high scores and
 * open the online dashboard through one shared instance in current. Awake creates the binding,
 * OnEnable hooks the manager's static login, achievement, score and dashboard events, and Start
 * sets the button sprite. Opening the window hides the button and shows a spinning connecting
 * graphic. After a short delay it initializes the binding and opens the dashboard. The dashboard
 * or login events, or a 10 second timeout in Update, swap the button back. Unlocks and score
 * submissions are sent only while the binding reports it is initialized and a user is logged in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the two identifiers of one leaderboard; only of_id is used, when a score is submitted.
/// </summary>
[System.Serializable]
public class Leaderboard
{
	public string of_id;
	public string gc_id;
	
	public Leaderboard(){}
	public Leaderboard(string a_of_id, string a_gc_id)
	{
		of_id = a_of_id;
		gc_id = a_gc_id;
	}
}

/// <summary>
/// Describes one achievement; of_id is turned into a string when unlocking, and isCompleted is set
/// from the fetched achievement list.
/// </summary>
[System.Serializable]
public class Achievement
{
	public string name;
	public int of_id;
	public string gc_id;
	public bool isCompleted;
	
	public Achievement(){}
	public Achievement(string a_name, int a_of_id, string a_gc_id, bool a_isCompleted)
	{
		name = a_name;
		of_id = a_of_id;
		gc_id = a_gc_id;
		isCompleted = a_isCompleted;
	}
}
public class CU_Achievements : MonoBehaviour {
	
	/// <summary>
	/// PlatformDep_GrantAchievement maps each value to a fixed index in achievements through a
	/// switch, so adding or reordering entries in either place means updating that switch.
	/// </summary>
	public enum Achievements
	{
		FULL_CAKE,
		FULL_STATUE,
		FULL_PLAYGROUND,
		ONE_OF_EVERYTHING,
		BIGGEST_LAXATTCK,
		ALL_WEDDING
	}
	
	const string appName = "Bird Jerk : The Poopening";
	const string key = "YOUR_OPENFEINT_PRODUCT_KEY";
	const string secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
	const string id = "YOUR_OPENFEINT_APP_ID";
	
	/// <summary>
	/// Order matters: the grant switch picks entries by index; OnGetAchievementsEvent marks
	/// entries complete by matching the fetched ids to of_id.
	/// </summary>
	public Achievement[] achievements = new Achievement[]
	{
		new Achievement("Cake Jerk", 1424012, "cakeJerk", false),
		new Achievement("Statue Jerk", 1424062, "statueJerk", false),
		new Achievement("Playground Jerk", 1424072, "playgroundJerk", false),
		new Achievement("Egalitarian", 1423972, "egalitarian", false),
		new Achievement("Prarie Doggin'", 1423952, "prarieDoggin", false),
		new Achievement("Wedding Crasher", 1423932, "weddingCrasher", false)
	};
	
	public Leaderboard leaderboard = new Leaderboard("1076777", "highscores");
	
	public Transform connectingGraphic;
	public GameObject achievementWindowButton;
	
	public tk2dSprite achievementSprite;
	public string openFeintSpriteName = "ButtonOpenfeint";
	
	public float connectingRotationSpeed = 30f;
	
	private bool m_firstTimeOpenWindow = true;
	
	public static CU_Achievements current = null;
	private static OpenFeintAndroidBinding _openFeint;
	private void Awake()
	{
		// A second instance only logs a message and then replaces the first, so the last one
		// awakened becomes current.
		if (current != null) 
		{
			Debug.Log("CU_Achievements already exists : ONLY ONE IS ALLOWED");
		}
		current = this;
		PlatformDep_Awake();
	}
	private void Start()
	{
		PlatformDep_Start();
	}
	public void OpenWindow()
	{
		PlatformDep_OpenWindow();
	}
	public void GrantAchievement(Achievements a_type)
	{
		PlatformDep_GrantAchievement(a_type);
	}
	public void SubmitHighScore(int a_score)
	{
		PlatformDep_SubmitHighScore(a_score);
	}
	
	private void PlatformDep_Awake()
	{
		// Initialize OpenFeint - needed to use achievements and leaderboards
		_openFeint = new OpenFeintAndroidBinding(appName, key, secret, id, 2);
	}
	
	/// <summary>
	/// Counts how long the connecting graphic has been visible; it is reset when the window is
	/// opened and when the 10 second timeout fires.
	/// </summary>
	private float m_timeSinceAchievementButtonPressed = 0f;
	
	private void Update()
	{
		// While the spinner is visible it turns connectingRotationSpeed degrees per second, so 30
		// gives a full turn every 12 s. After 10 s the button comes back and the spinner is
		// hidden, so the UI is not left waiting if no dashboard or login event arrives.
		if (connectingGraphic.gameObject.active)
		{
			m_timeSinceAchievementButtonPressed += Time.deltaTime;
			if (m_timeSinceAchievementButtonPressed >= 10f)
			{
				achievementWindowButton.SetActiveRecursively(true);
				connectingGraphic.gameObject.active = false;
				m_timeSinceAchievementButtonPressed = 0f;
			}
			connectingGraphic.Rotate(new Vector3(0, 0, Time.deltaTime * connectingRotationSpeed));
		}
	}
	
	private void OnEnable()
    {
		// Each handler is added to a static event on OpenFeintAndroidManager, so these callbacks
		// arrive from the plugin's manager and not from calls made in this class.
		OpenFeintAndroidManager.OnUserLoginEvent += OnUserLoginEvent;
		//    Achievements
        OpenFeintAndroidManager.OnGetAchievementsEvent += OnGetAchievementsEvent;
		OpenFeintAndroidManager.OnGetAchievementsFailedEvent += OnGetAchievementsEventFailed;
		
		//    Leaderboards
		OpenFeintAndroidManager.OnSubmitScoreEvent += OnSubmitScoreEvent;
		OpenFeintAndroidManager.OnSubmitScoreFailedEvent += OnSubmitScoreEventFailed;
		
		OpenFeintAndroidManager.OnDashboardAppearEvent += OnDashBoardAppearEvent;
		OpenFeintAndroidManager.OnDashboardDisappearEvent += OnDashBoardDisappearEvent;
	}
	
	private void OnDisable()
	{
		OpenFeintAndroidManager.OnUserLoginEvent -= OnUserLoginEvent;
		OpenFeintAndroidManager.OnGetAchievementsEvent -= OnGetAchievementsEvent;
		OpenFeintAndroidManager.OnGetAchievementsFailedEvent -= OnGetAchievementsEventFailed;
		OpenFeintAndroidManager.OnSubmitScoreEvent -= OnSubmitScoreEvent;
		OpenFeintAndroidManager.OnSubmitScoreFailedEvent -= OnSubmitScoreEventFailed;
		OpenFeintAndroidManager.OnDashboardAppearEvent -= OnDashBoardAppearEvent;
		OpenFeintAndroidManager.OnDashboardDisappearEvent -= OnDashBoardDisappearEvent;
	}
	
	private void PlatformDep_Start()
	{
		achievementSprite.spriteId = achievementSprite.GetSpriteIdByName(openFeintSpriteName);
	}
	
	private void PlatformDep_OpenWindow()
	{
		// The achievement fetch runs only while m_firstTimeOpenWindow is true, on its own short
		// delay.
		if (m_firstTimeOpenWindow)
		{
			StartCoroutine(GetAchievements());
		}
		achievementWindowButton.SetActiveRecursively(false);
		connectingGraphic.gameObject.SetActiveRecursively(true);
		m_timeSinceAchievementButtonPressed = 0f;
		
		// The button is hidden and the spinner shown first, so the player sees progress during the
		// delay before the dashboard opens.
		StartCoroutine(OpenWindow_Coroutine());
	}
	
	private IEnumerator OpenWindow_Coroutine()
	{
		yield return new WaitForSeconds(0.5f);
		_openFeint.Init();
		_openFeint.OpenDashboard();
	}
	
	private void PlatformDep_GrantAchievement(Achievements a_type)
	{
		if (_openFeint == null)
		{
			return;
		}
		// If the binding is not initialized or no user is logged in, the unlock is dropped and not
		// queued.
		if (_openFeint.isInitialized() && _openFeint.isUserLoggedIn())
		{
			switch(a_type)
			{
			case Achievements.ALL_WEDDING:
				_openFeint.UnlockAchievement(achievements[5].of_id.ToString());
				break;
			case Achievements.BIGGEST_LAXATTCK:
				_openFeint.UnlockAchievement(achievements[4].of_id.ToString());
				break;
			case Achievements.FULL_CAKE:
				_openFeint.UnlockAchievement(achievements[0].of_id.ToString());
				break;
			case Achievements.FULL_PLAYGROUND:
				_openFeint.UnlockAchievement(achievements[2].of_id.ToString());
				break;
			case Achievements.FULL_STATUE:
				_openFeint.UnlockAchievement(achievements[1].of_id.ToString());
				break;
			case Achievements.ONE_OF_EVERYTHING:
				_openFeint.UnlockAchievement(achievements[3].of_id.ToString());
				break;
			}
		}
	}
	
	private void PlatformDep_SubmitHighScore(int a_score)
	{
		if (_openFeint == null)
		{
			return;
		}
	    // Same rule as unlocks: without an initialized binding and a logged-in user the score is
	    // discarded.
	    if (_openFeint.isInitialized() && _openFeint.isUserLoggedIn())
		{
			_openFeint.SubmitScore(leaderboard.of_id, a_score);
		}
	}
	
	IEnumerator GetAchievements()
	{
		yield return new WaitForSeconds(0.1f);
		_openFeint.GetAchievements();
	}

	private void OnGetAchievementsEvent(List<OpenFeintAchievement> list)
	{
		if (list != null && list.Count > 0)
		{
			for (int a = 0; a < list.Count; ++a)
			{
				// Only an exact 100 counts as complete, and entries are matched by id, so list
				// item a updates the achievement whose of_id it names. Completion is only ever
				// set, never cleared here.
				for (int i = 0; i < achievements.Length; ++i)
				{
					if (list[a].PercentComplete == 100.0f && list[a].Id == achievements[i].of_id.ToString())
					{
						achievements[i].isCompleted = true;
					}
				}
			}
		}
	}

	private void OnGetAchievementsEventFailed(string errorMessage)
	{
	}

	private void OnSubmitScoreEvent(string leaderboardId, bool isNewHighScore)
	{
	}

	private void OnSubmitScoreEventFailed(string leaderboardId, string errorMessage)
	{
	}

	private void OnUserLoginEvent(OpenFeintUser user)
	{
		achievementWindowButton.SetActiveRecursively(true);
		connectingGraphic.gameObject.SetActiveRecursively(false);
	}

	private void OnUserLogoutEvent(OpenFeintUser user)
	{
	}

	private void OnDashBoardAppearEvent()
	{
		// Appearing and disappearing both restore the button and hide the spinner, so either event
		// ends the connecting state.
		achievementWindowButton.SetActiveRecursively(true);
		connectingGraphic.gameObject.SetActiveRecursively(false);
	}
	private void OnDashBoardDisappearEvent()
	{
		achievementWindowButton.SetActiveRecursively(true);
		connectingGraphic.gameObject.SetActiveRecursively(false);
	}
}
