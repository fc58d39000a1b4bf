/*
 * Keeps the running score, per-category counters and the stored high score, and drives both the
 * in-game score text and the end-of-round score screen. AddScore raises the real score and one
 * counter at once. Update then counts the shown number up toward it at a fixed rate and rewrites
 * the 8-digit text mesh. In the ScoreScreen game state, Update also moves the counter panel
 * between two Y limits, either on a timer or from filtered manual input fed by SetManualScroll.
 * OnDisplayScoreScreen saves a beaten high score, checks the all-categories achievement, fills
 * every text mesh and restarts the panel at its start position.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	/// <summary>
	/// Last Score to run Awake; other scripts reach the instance through this.
	/// </summary>
	public static Score	current;
	
	public tk2dTextMesh ingameTextMesh;
	
	
	private int		m_score;
	private int		m_displayedScore;
	/// <summary>
	/// Float accumulator behind m_displayedScore, so a frame's fractional increase is not lost when
	/// the shown value is floored.
	/// </summary>
	private float	m_displayScoreReal;
	private int		m_highScore;
	

	//=== Stuff for the different type counts
	public Transform typeCounterTransform;
	public int scoreIncreasePerSecondSpeed = 50;
	
	public tk2dTextMesh txtFinalScore;
	public tk2dTextMesh txtHighScore;
	
	public tk2dTextMesh txtCountArtists;
	public tk2dTextMesh txtCountBalloons;
	public tk2dTextMesh txtCountBoobsMcGee;
	public tk2dTextMesh txtCountBrides;
	public tk2dTextMesh txtCountBridesmaids;
	public tk2dTextMesh txtCountCakes;
	public tk2dTextMesh txtCountChildren;
	public tk2dTextMesh txtCountCyclists;
	public tk2dTextMesh txtCountDogs;
	public tk2dTextMesh txtCountEagles;
	public tk2dTextMesh txtCountElderly;
	public tk2dTextMesh txtCountGrooms;
	public tk2dTextMesh txtCountGroomsmen;
	public tk2dTextMesh txtCountHeliKids;
	public tk2dTextMesh txtCountHippies;
	public tk2dTextMesh txtCountHobos;
	public tk2dTextMesh txtCountJoggers;
	public tk2dTextMesh txtCountJungleGyms;
	public tk2dTextMesh txtCountKarateBoys;
	public tk2dTextMesh txtCountMimeArtists;
	public tk2dTextMesh txtCountPriests;
	public tk2dTextMesh txtCountProposals;
	public tk2dTextMesh txtCountRocks;
	public tk2dTextMesh txtCountRunners;
	public tk2dTextMesh txtCountStatues;
	public tk2dTextMesh txtCountWells;
	public tk2dTextMesh txtCountYogis;
	
	public int countArtists;
	public int countBalloons;
	public int countBoobsMcGee;
	public int countBrides;
	public int countBridesmaids;
	public int countCakes;
	public int countChildren;
	public int countCyclists;
	public int countDogs;
	public int countEagles;
	public int countElderly;
	public int countGrooms;
	public int countGroomsmen;
	public int countHeliKids;
	public int countHippies;
	public int countHobos;
	public int countJoggers;
	public int countJungleGyms;
	public int countKarateBoys;
	public int countMimeArtists;
	public int countPriests;
	public int countProposals;
	public int countRocks;
	public int countRunners;
	public int countStatues;
	public int countWells;
	public int countYogis;
	
	public float timeForFullScroll = 5f;
	/// <summary>
	/// Rate factor for easing the manual scroll amount in Update's Lerp; larger values follow input
	/// faster.
	/// </summary>
	public float typeCounterScrollSpeed;

	public float counterScrollStart = 0.6693007f;
	public float counterScrollEnd = 6.117226f;
	
	private float m_currentScrollY;
	/// <summary>
	/// Units per second for automatic scrolling, so the panel travels from counterScrollStart to
	/// counterScrollEnd in timeForFullScroll seconds.
	/// </summary>
	private float m_timeForFullScrollPreCalc;
	private float m_typeCounterManualScrollAmt;
	private float m_typeCounterManualScrollFiltered;
	private bool m_isManuallyScrolling;
	
	
	#region Getters/Setters
	public int score
	{
		get { return m_score; }
	}
	
	public int highScore
	{
		get { return m_highScore; }
	}
	#endregion
	
	/// <summary>
	/// A second instance only logs a message and then replaces the static reference.
	/// </summary>
	void Awake()
	{
		if (current != null)
		{
			Debug.Log("ERROR: MORE THAN 1 SCORE IS ACTIVE IN THIS SCENE!!!");
		}
		
		current = this;
	}
	
	void Start()
	{
		m_timeForFullScrollPreCalc = (counterScrollEnd - counterScrollStart) / timeForFullScroll;
		// PlayerPrefs.GetInt returns 0 when no high score has been saved yet.
		m_highScore = PlayerPrefs.GetInt("HighScore");
	}
	
	void Update()
	{
		// Counts upward only; Reset sets both the real and the shown score to zero directly.
		if (m_displayedScore < m_score)
		{
			// With 50 per second and a 0.02 s frame, the shown score rises by 1 per frame, so a
			// 500-point gain takes about 10 seconds to show in full.
			m_displayScoreReal += scoreIncreasePerSecondSpeed * Time.deltaTime;
			
			if(m_displayScoreReal > m_score)
			{
				m_displayScoreReal = m_score;
			}
			m_displayedScore = Mathf.FloorToInt(m_displayScoreReal);
			
			RefreshDisplay();
		}
		
		// GameController.current must be set, because this is read every frame.
		if(GameController.current.gameState == GameController.GameState.ScoreScreen)
		{
			if(m_isManuallyScrolling)
			{
				// The filtered amount eases toward the latest input and is added to the position
				// every frame, so a single flick keeps moving the panel for a while as it eases
				// back toward zero.
				m_typeCounterManualScrollFiltered = Mathf.Lerp(m_typeCounterManualScrollFiltered, m_typeCounterManualScrollAmt, Time.deltaTime * typeCounterScrollSpeed);
				m_currentScrollY += m_typeCounterManualScrollFiltered;
				// Clearing the raw amount makes each SetManualScroll value count once; the
				// filtered value then decays toward zero.
				m_typeCounterManualScrollAmt = 0;
			}
			else
			{
				// Automatic scrolling runs only until the first manual input, since only
				// OnDisplayScoreScreen clears the manual flag.
				m_currentScrollY += Time.deltaTime * m_timeForFullScrollPreCalc;
			}
			
			// Clamping keeps the panel between the start and end positions whichever mode moved
			// it.
			if(m_currentScrollY > counterScrollEnd)
			{
				m_currentScrollY = counterScrollEnd;
			}
			else if (m_currentScrollY < counterScrollStart)
			{
				m_currentScrollY = counterScrollStart;
			}
			Vector3 newPos = typeCounterTransform.localPosition;
			newPos.y = m_currentScrollY;
			typeCounterTransform.localPosition = newPos;
		}
	}
	
	/// <summary>
	/// Builds the zero-padded in-game text by counting the score's decimal digits on a float copy,
	/// then prefixing enough zeroes to reach 8 characters; 345 has 3 digits, so 5 zeroes give
	/// "00000345".
	/// </summary>
	void RefreshDisplay()
	{		
		int digits = 0;
		
		float i = m_displayedScore;
		while (i >= 1)
		{
            digits++;
            i *= 0.1f;
        }

		// Scores of 9 or more digits make this negative, so the loop below adds no zeroes and the
		// full number shows.
		digits = 8 - digits;
		
		string zeroes;

		// Zero counts as no digits, so the text is made only of the 8 padding zeroes.
		if(m_displayedScore == 0)
		{
			zeroes = string.Empty;
		}
		else
		{
			zeroes = m_displayedScore.ToString();
		}
		
		for(; digits > 0; digits--)
		{
			zeroes = "0" + zeroes;
		}
		
		ingameTextMesh.text = zeroes;
		ingameTextMesh.Commit();
	}
	
	/// <summary>
	/// Bumps the counter matching the category and always adds the points; Ignore, or any value
	/// without a case, adds points without touching a counter.
	/// </summary>
	public void AddScore(int a_score, SpawnAble.CounterType a_countType)
	{
		
		switch(a_countType)
		{
			case SpawnAble.CounterType.Artists:
				countArtists++;
				break;
			case SpawnAble.CounterType.Balloons:
				countBalloons++;
				break;
			case SpawnAble.CounterType.BoobsMcGee:
				countBoobsMcGee++;
				break;
			case SpawnAble.CounterType.Brides:
				countBrides++;
				break;
			case SpawnAble.CounterType.Bridesmaids:
				countBridesmaids++;
				break;
			case SpawnAble.CounterType.Cakes:
				countCakes++;
				break;
			case SpawnAble.CounterType.Children:
				countChildren++;
				break;
			case SpawnAble.CounterType.Cyclists:
				countCyclists++;
				break;
			case SpawnAble.CounterType.Dogs:
				countDogs++;
				break;
			case SpawnAble.CounterType.Eagles:
				countEagles++;
				break;
			case SpawnAble.CounterType.Elderly:
				countElderly++;
				break;
			case SpawnAble.CounterType.Grooms:
				countGrooms++;
				break;
			case SpawnAble.CounterType.Groomsmen:
				countGroomsmen++;
				break;
			case SpawnAble.CounterType.HeliKids:
				countHeliKids++;
				break;
			case SpawnAble.CounterType.Hippies:
				countHippies++;
				break;
			case SpawnAble.CounterType.Hobos:
				countHobos++;
				break;
			case SpawnAble.CounterType.Ignore:
				break;
			case SpawnAble.CounterType.Joggers:
				countJoggers++;
				break;
			case SpawnAble.CounterType.JungleGyms:
				countJungleGyms++;
				break;
			case SpawnAble.CounterType.KarateBoys:
				countKarateBoys++;
				break;
			case SpawnAble.CounterType.MimeArtists:
				countMimeArtists++;
				break;
			case SpawnAble.CounterType.Priests:
				countPriests++;
				break;
			case SpawnAble.CounterType.Proposals:
				countProposals++;
				break;
			case SpawnAble.CounterType.Rocks:
				countRocks++;
				break;
			case SpawnAble.CounterType.Runners:
				countRunners++;
				break;
			case SpawnAble.CounterType.Statues:
				countStatues++;
				break;
			case SpawnAble.CounterType.Wells:
				countWells++;
				break;
			case SpawnAble.CounterType.Yogis:
				countYogis++;
				break;
		}
		
		m_score += a_score;
	}
	
	/// <summary>
	/// Clears the score and every counter and redraws the in-game text at once; the stored high
	/// score is kept.
	/// </summary>
	public void Reset()
	{
		m_score = 0;
		m_displayedScore = 0;
		m_displayScoreReal = 0;
		
		countArtists = 0;
		countBalloons = 0;
		countBoobsMcGee = 0;
		countBrides = 0;
		countBridesmaids = 0;
		countCakes = 0;
		countChildren = 0;
		countCyclists = 0;
		countDogs = 0;
		countEagles= 0;
		countElderly = 0;
		countGrooms = 0;
		countGroomsmen = 0;
		countHeliKids = 0;
		countHippies = 0;
		countHobos = 0;
		countJoggers = 0;
		countJungleGyms = 0;
		countKarateBoys = 0;
		countMimeArtists = 0;
		countPriests = 0;
		countProposals = 0;
		countRocks = 0;
		countRunners = 0;
		countStatues = 0;
		countWells = 0;
		countYogis = 0;
		
		RefreshDisplay();
	}
	
	#region Score Screen
	/// <summary>
	/// Pads a counter to at least 3 digits: 7 gives "007", 42 gives "042", and values of 100 or
	/// more are returned unchanged.
	/// </summary>
	private string ScoreCountFill(int a_num)
	{
		if(a_num == 0)
		{
			 return "000";
		}
		else if (a_num < 10)
		{
			return "00" + a_num.ToString();
		}
		else if (a_num < 100)
		{
			return "0" + a_num.ToString();
		}
		else
		{
			return a_num.ToString();
		}
	}
	
	/// <summary>
	/// Pads to at least 8 digits for the final and high score texts, e.g. 12345 gives "00012345".
	/// </summary>
	private string FinalScroreCountFill(int a_num)
	{
		if(a_num == 0)
		{
			 return "00000000";
		}
		else if (a_num < 10)
		{
			return "0000000" + a_num.ToString();
		}
		else if (a_num < 100)
		{
			return "000000" + a_num.ToString();
		}
		else if (a_num < 1000)
		{
			return "00000" + a_num.ToString();
		}
		else if (a_num < 10000)
		{
			return "0000" + a_num.ToString();
		}
		else if (a_num < 100000)
		{
			return "000" + a_num.ToString();
		}
		else if (a_num < 1000000)
		{
			return "00" + a_num.ToString();
		}
		else if (a_num < 10000000)
		{
			return "0" + a_num.ToString();
		}
		else
		{
			return a_num.ToString();
		}
	}
	
	/// <summary>
	/// Stops manual scrolling so the panel scrolls automatically again from its start position.
	/// </summary>
	public void OnDisplayScoreScreen()
	{	
		m_isManuallyScrolling = false;
		
		// The high score is updated before the texts are filled, so a beaten record shows the same
		// value in both the final and high score fields.
		if(m_score > m_highScore)
		{
			PlayerPrefs.SetInt("HighScore", m_score);
			m_highScore = m_score;
			CU_Achievements.current.SubmitHighScore(m_highScore);
		}
		
		// The achievement is checked on every display of the score screen, whether or not the high
		// score changed.
		if(OneOfEach())
		{
			CU_Achievements.current.GrantAchievement(CU_Achievements.Achievements.ONE_OF_EVERYTHING);
		}
		
		m_currentScrollY = counterScrollStart;
		
		txtCountArtists.text = ScoreCountFill(countArtists);
		txtCountBalloons.text = ScoreCountFill(countBalloons);
		txtCountBoobsMcGee.text = ScoreCountFill(countBoobsMcGee);
		txtCountBrides.text = ScoreCountFill(countBrides);
		txtCountBridesmaids.text = ScoreCountFill(countBridesmaids);
		txtCountCakes.text = ScoreCountFill(countCakes);
		txtCountChildren.text = ScoreCountFill(countChildren);
		txtCountCyclists.text = ScoreCountFill(countCyclists);
		txtCountDogs.text = ScoreCountFill(countDogs);
		txtCountEagles.text = ScoreCountFill(countEagles);
		txtCountElderly.text = ScoreCountFill(countElderly);
		txtCountGrooms.text = ScoreCountFill(countGrooms);
		txtCountGroomsmen.text = ScoreCountFill(countGroomsmen);
		txtCountHeliKids.text = ScoreCountFill(countHeliKids);
		txtCountHippies.text = ScoreCountFill(countHippies);
		txtCountHobos.text = ScoreCountFill(countHobos);
		txtCountJoggers.text = ScoreCountFill(countJoggers);
		txtCountJungleGyms.text = ScoreCountFill(countJungleGyms);
		txtCountKarateBoys.text = ScoreCountFill(countKarateBoys);
		txtCountMimeArtists.text = ScoreCountFill(countMimeArtists);
		txtCountPriests.text = ScoreCountFill(countPriests);
		txtCountProposals.text = ScoreCountFill(countProposals);
		txtCountRocks.text = ScoreCountFill(countRocks);
		txtCountRunners.text = ScoreCountFill(countRunners);
		txtCountStatues.text = ScoreCountFill(countStatues);
		txtCountWells.text = ScoreCountFill(countWells);
		txtCountYogis.text = ScoreCountFill(countYogis);
		
		
		txtFinalScore.text = FinalScroreCountFill(m_score);
		txtHighScore.text = FinalScroreCountFill(m_highScore);
		
		// tk2d text meshes only show a changed text after Commit, so every mesh set above is
		// committed here.
		txtCountArtists.Commit();
		txtCountBalloons.Commit();
		txtCountBoobsMcGee.Commit();
		txtCountBrides.Commit();
		txtCountBridesmaids.Commit();
		txtCountCakes.Commit();
		txtCountChildren.Commit();
		txtCountCyclists.Commit();
		txtCountDogs.Commit();
		txtCountEagles.Commit();
		txtCountElderly.Commit();
		txtCountGrooms.Commit();
		txtCountGroomsmen.Commit();
		txtCountHeliKids.Commit();
		txtCountHippies.Commit();
		txtCountHobos.Commit();
		txtCountJoggers.Commit();
		txtCountJungleGyms.Commit();
		txtCountKarateBoys.Commit();
		txtCountMimeArtists.Commit();
		txtCountPriests.Commit();
		txtCountProposals.Commit();
		txtCountRocks.Commit();
		txtCountRunners.Commit();
		txtCountStatues.Commit();
		txtCountWells.Commit();
		txtCountYogis.Commit();
		
		txtFinalScore.Commit();
		txtHighScore.Commit();
	}
	
	/// <summary>
	/// Stores one frame's scroll amount and switches Update to manual mode until the next
	/// OnDisplayScoreScreen.
	/// </summary>
	public void SetManualScroll(float a_yValue)
	{
		m_typeCounterManualScrollAmt = a_yValue;
		m_isManuallyScrolling = true;
	}
	
	/// <summary>
	/// True only when every counted category has at least one hit; Ignore is not checked.
	/// </summary>
	private bool OneOfEach()
	{
		if(countArtists < 1)
		{
			return false;
		}
		if(countBalloons < 1)
		{
			return false;
		}
		if(countBoobsMcGee < 1)
		{
			return false;
		}
		if(countBrides < 1)
		{
			return false;
		}
		if(countBridesmaids < 1)
		{
			return false;
		}
		if(countCakes < 1)
		{
			return false;
		}
		if(countChildren < 1)
		{
			return false;
		}
		if(countCyclists < 1)
		{
			return false;
		}
		if(countDogs < 1)
		{
			return false;
		}
		if(countEagles < 1)
		{
			return false;
		}
		if(countElderly < 1)
		{
			return false;
		}
		if(countGrooms < 1)
		{
			return false;
		}
		if(countGroomsmen < 1)
		{
			return false;
		}
		if(countHeliKids < 1)
		{
			return false;
		}
		if(countHippies < 1)
		{
			return false;
		}
		if(countHobos < 1)
		{
			return false;
		}
		if(countJoggers < 1)
		{
			return false;
		}
		if(countJungleGyms < 1)
		{
			return false;
		}
		if(countKarateBoys < 1)
		{
			return false;
		}
		if(countMimeArtists < 1)
		{
			return false;
		}
		if(countPriests < 1)
		{
			return false;
		}
		if(countProposals < 1)
		{
			return false;
		}
		if(countRocks < 1)
		{
			return false;
		}
		if(countRunners < 1)
		{
			return false;
		}
		if(countStatues < 1)
		{
			return false;
		}
		if(countWells < 1)
		{
			return false;
		}
		if(countYogis < 1)
		{
			return false;
		}
		
		return true;
	}
	#endregion
}
