/*
 * Runs enemy spawning for the game. At start it fills one fixed-size pool per object type with
 * deactivated instances. During play it draws a random type from the current level's probability
 * list each time a randomized delay runs out, and activates a free pooled instance of that type.
 * Play alternates between long and short levels, each picked at random among those not yet played
 * this round, with a pause between levels during which spawning stops and sky and cloud colors
 * drift toward the next color set. Objects go back to their pool through ReturnEnemy or
 * ForceReturnAll, other code reaches the instance through the static current field, and
 * OnStartGame begins a game.
 */
using UnityEngine;

public class Spawner : MonoBehaviour { 
		
	/// <summary>
	/// Each value is matched to one pool in SpawnNextEnemy's switch. Adding a type means adding a
	/// prefab field, a pool array, a call in Start and in ForceReturnAll, and a switch case;
	/// otherwise its draws fall to the default branch and are redrawn.
	/// </summary>
	public enum spawnObjectTypes
	{
		AirPlaneEngine,
		Anvil,
		BirthdayBoy,	
		BoobsMcgee, 	
		BalloonBoy,
		BoyRunning,
		Cake,
		Cyclist, 	
		Dog,
		Eagle,
		Eagle2,
		EagleFeet,
		RichardSimmons,
		GirlRunning,
		HeliKid,
		HippieMale,
		HippieFemale,
		Hobo,
		Jogger,
		JungleGym,	
		KarateKid,	
		LaxPickup,
		Mime, 	
		Oldman,
		Painter,
		Proposal,
		Rock1,
		Rock2,
		Statue,
		Wedding,
		Well,
		Yoga
	} ;
	
	/// <summary>
	/// Instances created per type up front: 32 types make 320 objects. Pools never grow, so no more
	/// than 10 of one type can be out at once.
	/// </summary>
	private const int numOfEachObjectToStore = 10 ;
	/// <summary>
	/// Set in Awake, so the last Spawner to wake replaces any earlier one.
	/// </summary>
	public static Spawner current ;
	public int LevelStart ;
	public int colorStart ;
	public  ScrollUv_X groundScroll ;
	public float timeBetweenSpawnMultiplyDuringFirstMinute = 2 ;
	/// <summary>
	/// Counts seconds only while in game and spawning; cleared by OnStartGame.
	/// </summary>
	public float m_timeSinceStart ;	
	public float timeBetweenSpawns_Min ;
	public float timeBetweenSpawns_Max ;
	private SpawnAble[] m_allSpawnAbles ;
	private int m_currentEnemyNum ;
	private bool m_isSpawning ;
	/// <summary>
	/// Seconds left before the next spawn attempt. It stays at or below zero after a failed
	/// attempt, so a spawn is retried every frame until a pooled object is free.
	/// </summary>
	private float m_timeTillNextEnemy ;
	[HideInInspector] public float groundSpeed ;
	

	//  LEVEL SETTINGS
	public LevelSettings[] longLevels ;
	public LevelSettings[] shortLevels ;
	private int m_currentLongLevel ;
	private int m_currentShortLevel ;
	private bool m_currentLevelIsLong ;
	/// <summary>
	/// Number of level changes since the round began. When it equals the combined count of long and
	/// short levels, the round resets and every level is eligible again.
	/// </summary>
	private int m_levelsPlayedThisRound ;
	private float m_timeSinceLevelStart ;
	private bool m_isLevelTransitioning ;
	private float m_timeSinceLevelTransitioningStart ;
	public float groundObjectSize = 3.523024f ;
	public float levelTransitionTime = 2.0f ;
	private float m_levelTransitionTimePreCalc ;
	//  COLOR SETTINGS
	public ColorSettings[] colorSettingsVariations ;
	/// <summary>
	/// Index into colorSettingsVariations that the colors drift toward. StartNextLevel advances it
	/// and wraps it to 0 past the end.
	/// </summary>
	private int m_currentColorVariation ;
	public RageSpline background ;
	public Material cloud1Material ;
	public Material cloud2Material ;
	
	public GameObject planeEnginePrefab;
	public GameObject anvilPrefab;
	public GameObject birthdayBoyPrefab;
	public GameObject boobsMcgeePrefab;
	public GameObject balloonBoyPrefab;
	public GameObject boyRunningPrefab;
	public GameObject cakePrefab;
	public GameObject cyclistPrefab;
	public GameObject dogPrefab;
	public GameObject eaglePrefab;
	public GameObject eagle2Prefab;
	public GameObject eagleFeetPrefab;
	public GameObject richardSimmonPrefab;
	public GameObject girlRunningPrefab;
	public GameObject heliKidPrefab;
	public GameObject hippieMalePrefab;
	public GameObject hippieFemalePrefab;
	public GameObject hoboPrefab;
	public GameObject joggerPrefab;
	public GameObject jungleGymPrefab;
	public GameObject karateKidPrefab;
	public GameObject laxPickupPrefab;
	public GameObject mimePrefab;
	public GameObject oldmanPrefab;
	public GameObject painterPrefab;
	public GameObject proposalPrefab;
	public GameObject rock1Prefab;
	public GameObject rock2Prefab;
	public GameObject statuePrefab;
	public GameObject weddingPrefab;
	public GameObject wellPrefab;
	public GameObject yogaPrefab;
	
	
	private SpawnAble[] planeEnginePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] anvilPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] birthdayBoyPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] boobsMcgeePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] balloonBoyPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] boyRunningPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] cakePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] cyclistPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] dogPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] eaglePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] eagle2Pool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] eagleFeetPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] richardSimmonPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] girlRunningPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] heliKidPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] hippieMalePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] hippieFemalePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] hoboPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] joggerPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] jungleGymPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] karateKidPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] laxPickupPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] mimePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] oldmanPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] painterPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] proposalPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] rock1Pool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] rock2Pool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] statuePool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] weddingPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] wellPool = new SpawnAble[numOfEachObjectToStore];
	private SpawnAble[] yogaPool = new SpawnAble[numOfEachObjectToStore];
	

	void Awake() { 
		
		// A second Spawner only produces a log message and still takes over current.
		if(current != null) 
		{
			Debug.Log("ERROR: MORE THAN 1 SPAWNER IS ACTIVE IN THIS SCENE!!!") ;
		}
		
		current = this ;
	}
	
	
	void Start () 
	{
		m_levelTransitionTimePreCalc = 1/levelTransitionTime ;
		InstantiatePrefabsIntoPool(planeEnginePrefab, planeEnginePool) ;
		InstantiatePrefabsIntoPool(anvilPrefab, anvilPool) ;
		InstantiatePrefabsIntoPool(birthdayBoyPrefab, birthdayBoyPool) ;
		InstantiatePrefabsIntoPool(boobsMcgeePrefab, boobsMcgeePool) ;
		InstantiatePrefabsIntoPool(balloonBoyPrefab, balloonBoyPool) ;
		InstantiatePrefabsIntoPool(boyRunningPrefab, boyRunningPool) ;
		InstantiatePrefabsIntoPool(cakePrefab, cakePool) ;
		InstantiatePrefabsIntoPool(cyclistPrefab, cyclistPool) ;
		InstantiatePrefabsIntoPool(dogPrefab, dogPool) ;
		InstantiatePrefabsIntoPool(eaglePrefab, eaglePool) ;
		InstantiatePrefabsIntoPool(eagle2Prefab, eagle2Pool) ;
		InstantiatePrefabsIntoPool(eagleFeetPrefab, eagleFeetPool) ;
		InstantiatePrefabsIntoPool(richardSimmonPrefab, richardSimmonPool) ;
		InstantiatePrefabsIntoPool(girlRunningPrefab, girlRunningPool) ;
		InstantiatePrefabsIntoPool(heliKidPrefab, heliKidPool) ;
		InstantiatePrefabsIntoPool(hippieMalePrefab, hippieMalePool) ;
		InstantiatePrefabsIntoPool(hippieFemalePrefab, hippieFemalePool) ;
		InstantiatePrefabsIntoPool(hoboPrefab, hoboPool) ;
		InstantiatePrefabsIntoPool(joggerPrefab, joggerPool) ;
		InstantiatePrefabsIntoPool(jungleGymPrefab, jungleGymPool) ;
		InstantiatePrefabsIntoPool(karateKidPrefab, karateKidPool) ;
		InstantiatePrefabsIntoPool(laxPickupPrefab, laxPickupPool) ;
		InstantiatePrefabsIntoPool(mimePrefab, mimePool) ;
		InstantiatePrefabsIntoPool(oldmanPrefab, oldmanPool) ;
		InstantiatePrefabsIntoPool(painterPrefab, painterPool) ;				
		InstantiatePrefabsIntoPool(proposalPrefab, proposalPool) ;
		InstantiatePrefabsIntoPool(rock1Prefab, rock1Pool) ;
		InstantiatePrefabsIntoPool(rock2Prefab, rock2Pool) ;
		InstantiatePrefabsIntoPool(statuePrefab, statuePool) ;
		InstantiatePrefabsIntoPool(weddingPrefab, weddingPool) ;
		InstantiatePrefabsIntoPool(wellPrefab, wellPool) ;
		InstantiatePrefabsIntoPool(yogaPrefab, yogaPool) ;
		
		// Each level builds its probabilityRange here, before any SpawnNextEnemy call reads it.
		for(int i = 0 ; i < longLevels.Length ; i++)
		{		
			longLevels[i].PopulateProbabilities() ;
			shortLevels[i].PopulateProbabilities() ;
		}
			
		 // Divides the scroll speed by the ground material's horizontal tiling, so a scrollSpeed
		 // of 0.5 with a texture scale of 2 gives 0.25. The shared material is read once here, so
		 // later tiling changes are not picked up.
		 groundSpeed = groundScroll.scrollSpeed / groundScroll.renderer.sharedMaterial.mainTextureScale.x ;
	}
	
	
	/// <summary>
	/// Fills every slot of a_pool with a fresh instance of a_obj, deactivated and parented under
	/// this spawner, and passes this Spawner to each through Initialize. The prefab must carry a
	/// SpawnAble component, since the result of GetComponent is called right away.
	/// </summary>
	void InstantiatePrefabsIntoPool(GameObject a_obj, SpawnAble[] a_pool)
	{
		for(int i = 0 ; i < numOfEachObjectToStore ; i++)
		{				
			Transform tempTrans = (Instantiate(a_obj) as GameObject).transform ;
			tempTrans.gameObject.SetActiveRecursively(false) ;	
			tempTrans.parent = transform ;
			a_pool[i] = tempTrans.GetComponent<SpawnAble>() ;
			a_pool[i].Initialize(this) ;
		}
	}
	
	
	/// <summary>
	/// ResetRound runs first, so every level is unplayed and the game opens on a long level. That
	/// level is whatever index m_currentLongLevel already holds, and it is not marked as played.
	/// </summary>
	public void OnStartGame()
	{ 
		ResetRound() ;
		m_levelsPlayedThisRound = 0 ;
		m_currentColorVariation = colorStart ;
		m_isLevelTransitioning = false ;
		m_timeSinceStart = 0 ;
		m_timeSinceLevelTransitioningStart = 0 ;
		m_timeSinceLevelStart = 0 ;
		OnStartSpawning() ;
	}

	
	public void OnStartSpawning()
	{
		m_isSpawning = true ;	
	}
	
	
	public void OnStopSpawning()
	{
		m_isSpawning = false ;
	}
	
	
	/// <summary>
	/// Sends every active pooled object back at once, the same way ReturnEnemy does for one.
	/// </summary>
	public void ForceReturnAll()
	{
		ForceReturnPool(planeEnginePool) ;
		ForceReturnPool(anvilPool) ;
		ForceReturnPool(birthdayBoyPool) ;
		ForceReturnPool(boobsMcgeePool) ;
		ForceReturnPool(balloonBoyPool) ;
		ForceReturnPool(boyRunningPool) ;
		ForceReturnPool(cakePool) ;
		ForceReturnPool(cyclistPool) ;
		ForceReturnPool(dogPool) ;
		ForceReturnPool(eaglePool) ;
		ForceReturnPool(eagle2Pool) ;
		ForceReturnPool(eagleFeetPool) ;
		ForceReturnPool(richardSimmonPool) ;
		ForceReturnPool(girlRunningPool) ;
		ForceReturnPool(heliKidPool) ;
		ForceReturnPool(hippieMalePool) ;
		ForceReturnPool(hippieFemalePool) ;
		ForceReturnPool(hoboPool) ;
		ForceReturnPool(joggerPool) ;
		ForceReturnPool(jungleGymPool) ;
		ForceReturnPool(karateKidPool) ;
		ForceReturnPool(laxPickupPool) ;
		ForceReturnPool(mimePool) ;
		ForceReturnPool(oldmanPool) ;
		ForceReturnPool(painterPool) ;				
		ForceReturnPool(proposalPool) ;
		ForceReturnPool(rock1Pool) ;
		ForceReturnPool(rock2Pool) ;
		ForceReturnPool(statuePool) ;
		ForceReturnPool(weddingPool) ;
		ForceReturnPool(wellPool) ;
		ForceReturnPool(yogaPool) ;
	}
	

	void ForceReturnPool(SpawnAble[] a_pool)
	{
		for(int i = 0 ; i < numOfEachObjectToStore ; i ++)
		{
			// Only active objects are touched; inactive ones keep whatever state they already
			// hold.
			if(a_pool[i].gameObject.active)
			{
				a_pool[i].state = SpawnAble.State.READYTOSPAWN ;
				a_pool[i].gameObject.SetActiveRecursively(false) ;
			}
		}
	}
	
	
	/// <summary>
	/// Snaps sky and cloud colors straight to the first color set with no blending, and points
	/// later blending at that set too.
	/// </summary>
	public void ResetColorVariation()
	{
		m_currentColorVariation = 0 ;
		background.SetFillColor1(colorSettingsVariations[0].colorOfSkyTop) ;
		background.SetFillColor2(colorSettingsVariations[0].colorOfSkyBtm) ;
		background.RefreshMesh(false, false, false) ;
		cloud1Material.color = colorSettingsVariations[0].colorOfClouds1Tint ;
		cloud2Material.color = colorSettingsVariations[0].colorOfClouds2Tint ;
	}

	
	/// <summary>
	/// Moves each color a_value of the way from its current value toward the current color set.
	/// With Time.deltaTime as a_value every frame, this gives a slowing approach: roughly two
	/// thirds of the remaining gap closes each second, and the target is neared but not exactly
	/// reached.
	/// </summary>
	void SetColorVariation(float a_value)
	{
		background.SetFillColor1(Color.Lerp(background.fillColor1, colorSettingsVariations[m_currentColorVariation].colorOfSkyTop, a_value)) ;
		background.SetFillColor2(Color.Lerp(background.fillColor2, colorSettingsVariations[m_currentColorVariation].colorOfSkyBtm, a_value)) ;
		background.RefreshMesh(false, false, false) ;
		cloud1Material.color =Color.Lerp(cloud1Material.color, colorSettingsVariations[m_currentColorVariation].colorOfClouds1Tint, a_value) ;
		cloud2Material.color = Color.Lerp(cloud2Material.color, colorSettingsVariations[m_currentColorVariation].colorOfClouds2Tint, a_value) ;
	}

	
	void Update () 
	{ 
		// Runs in every game state, so a color change started by a level switch keeps blending
		// outside play too.
		SetColorVariation(Time.deltaTime) ;
		
		if(GameController.current.gameState == GameController.GameState.InGame)
		{
			
			// During a transition the level clock stands still. Once levelTransitionTime seconds
			// pass, spawning resumes in the level StartNextLevel already picked.
			if(m_isLevelTransitioning)
			{
				m_timeSinceLevelTransitioningStart += Time.deltaTime ;
				
				if(m_timeSinceLevelTransitioningStart > levelTransitionTime)
				{
					m_isLevelTransitioning = false ;
					OnStartSpawning() ;
				}
			}else{
				
				// Level time advances only outside transitions. Passing the level's
				// levelTimeInSeconds moves play to the next level.
				m_timeSinceLevelStart += Time.deltaTime ;
				
				if(m_currentLevelIsLong)
				{
					// Longer sections 
					if(m_timeSinceLevelStart> longLevels[m_currentLongLevel].levelTimeInSeconds)
					{
						StartNextLevel() ;
					}
					
				}else{

					// Shorter Sections
					if(m_timeSinceLevelStart >shortLevels[m_currentShortLevel].levelTimeInSeconds )
					{
						StartNextLevel() ;
					}
				}
			}
			
			
			if(m_isSpawning)
			{	
				// m_timeTillNextEnemy carries over a transition, because it only counts down while
				// spawning.
				if(m_timeTillNextEnemy <= 0)
				{
					SpawnAble spawnedEnemy = SpawnNextEnemy() ;
					 
					if(spawnedEnemy != null)
					{ 
						if(m_currentLevelIsLong)
						{
							// The delay is a uniform pick between the min and max spawn times,
							// scaled by the level's multiplier. For example, min 1, max 3,
							// Random.value 0.5 and multiplier 1.5 give (1 + 0.5 × 2) × 1.5 = 3
							// seconds; the spawned object's spawnerDelayAfterwards is then added.
							m_timeTillNextEnemy = (timeBetweenSpawns_Min + (Random.value * (timeBetweenSpawns_Max - timeBetweenSpawns_Min))) * longLevels[m_currentLongLevel].spawnTimeMultiplier ;
						}else{
							m_timeTillNextEnemy = (timeBetweenSpawns_Min + (Random.value * (timeBetweenSpawns_Max - timeBetweenSpawns_Min))) * shortLevels[m_currentShortLevel].spawnTimeMultiplier ;
						}
						
						m_timeTillNextEnemy += spawnedEnemy.spawnerDelayAfterwards ;
						
					}else{
						Debug.Log("NO SPAWNABLE AVAILABLE") ;
					}
				}
				
				// The decrement comes after the check, so the timer can dip below zero. That
				// overshoot is dropped, because the next delay overwrites the value rather than
				// adding to it.
				m_timeTillNextEnemy -= Time.deltaTime ;
				m_timeSinceStart += Time.deltaTime ;
				
			
			
			}
			
		}
	 
	}
 
	
	/// <summary>
	/// Clears the played flag on each level and makes the next level a long one.
	/// </summary>
	void ResetRound()
	{
		for(int i = 0 ; i < longLevels.Length ; i ++)
		{
			longLevels[i].isPlayedThisRound = false ;
			shortLevels[i].isPlayedThisRound = false ;
		}
		
		m_currentLevelIsLong = true ;
	}
	
	
	/// <summary>
	/// Flips between long and short levels on each call and picks a random unplayed level of the
	/// new kind. It then starts a transition: spawning stops, the guiLevelUp object is activated
	/// and its animation played, and the color set advances.
	/// </summary>
	void StartNextLevel()
	{
		m_timeSinceLevelStart = 0 ;
		m_currentLevelIsLong = !m_currentLevelIsLong ;
		m_levelsPlayedThisRound ++ ;
		
		// The pick loops below retry random indices until they hit an unplayed level, so they rely
		// on one existing. This reset clears every flag once each level has been counted, for
		// example after the 6th change with 3 long and 3 short levels.
		if(m_levelsPlayedThisRound == longLevels.Length + shortLevels.Length)
		{
			m_levelsPlayedThisRound = 0 ;
			ResetRound() ;
		}
		
		if(m_currentLevelIsLong)
		{
			// Longer sections 
			while(true)
			{
				// Random.value can return 1, so the length is reduced by 0.001 before truncation.
				// With 4 levels a value of 1 gives 3.999, which is index 3, never 4.
				m_currentLongLevel = (int)((Random.value * (longLevels.Length - 0.001f))) ;
				 
				if(longLevels[m_currentLongLevel].isPlayedThisRound == false)
				{
					longLevels[m_currentLongLevel].isPlayedThisRound = true ;
					break ;
				}
			}
		}else{

			// Shorter Sections
			while(true)
			{
				m_currentShortLevel =(int)( (Random.value * (shortLevels.Length - 0.001f))) ;
				 
				if(shortLevels[m_currentShortLevel].isPlayedThisRound == false)
				{
					shortLevels[m_currentShortLevel].isPlayedThisRound = true ;
					break ;
				}
			}
		}
		
		
		m_isLevelTransitioning = true ;
		m_timeSinceLevelTransitioningStart = 0 ;
		OnStopSpawning() ;
		GameController.current.guiLevelUp.SetActiveRecursively(true) ;
		GameController.current.guiLevelUp.animation.Play() ;
		// Advances the target colors; Update's SetColorVariation blends toward them over the
		// following frames.
		m_currentColorVariation ++ ;
		
		if(m_currentColorVariation >= colorSettingsVariations.Length)
		{
			m_currentColorVariation = 0 ;
		}
		
		
	}
	
	
	/// <summary>
	/// Draws a type from the current level's probabilityRange and returns the first ready instance
	/// from that type's pool, after calling OnSpawn on it. Every entry has an equal chance, so a
	/// type listed several times is drawn more often. If the drawn pool has no ready instance, it
	/// draws again. It returns null after as many failed draws as the range has entries; since
	/// draws are random, a pool with free instances can still be missed.
	/// </summary>
	public SpawnAble SpawnNextEnemy()
	{	 
		int numOfSpawnFails = 0 ;
		
		while(true)
		{	
			spawnObjectTypes  objectType ;
			
			if(m_currentLevelIsLong)
			{
				// The 0.0001 margin keeps a Random.value of 1 from indexing past the end of
				// probabilityRange.
				objectType = longLevels[m_currentLongLevel].probabilityRange[Mathf.FloorToInt(Random.value * (longLevels[m_currentLongLevel].probabilityRange.Length - .0001f))] ;
			}else{
				objectType = shortLevels[m_currentShortLevel].probabilityRange[Mathf.FloorToInt(Random.value * (shortLevels[m_currentShortLevel].probabilityRange.Length - .0001f))] ;
			}
			
			SpawnAble[] pool ;
			
			switch(objectType) {
			case spawnObjectTypes.AirPlaneEngine: 
				pool = planeEnginePool ; 
				break;
			case spawnObjectTypes.Anvil: 
				pool = anvilPool ; 
				break ;
			case spawnObjectTypes.BirthdayBoy: 
				pool = birthdayBoyPool ; 
				break ;
			case spawnObjectTypes.BoobsMcgee: 
				pool = boobsMcgeePool ; 
				break ;
			case spawnObjectTypes.BalloonBoy: 
				pool = balloonBoyPool ; 
				break ;
			case spawnObjectTypes.BoyRunning: 
				pool = boyRunningPool ; 	
				break ;
			case spawnObjectTypes.Cake: 
				pool = cakePool ; 
				break ;
			case spawnObjectTypes.Cyclist: 
				pool = cyclistPool ; 
				break ;
			case spawnObjectTypes.Dog: 
				pool = dogPool ; 
				break ;
			case spawnObjectTypes.Eagle: 
				pool = eaglePool ; 
				break ;
			case spawnObjectTypes.Eagle2: 
				pool = eagle2Pool ; 
				break ;
			case spawnObjectTypes.EagleFeet: 
				pool = eagleFeetPool ; 
				break ;
			case spawnObjectTypes.RichardSimmons: 
				pool = richardSimmonPool ; 	
				break ;
			case spawnObjectTypes.GirlRunning: 
				pool = girlRunningPool ; 
				break ;
			case spawnObjectTypes.HeliKid: 
				pool = heliKidPool ; 
				break ;
			case spawnObjectTypes.HippieMale: 
				pool = hippieMalePool ; 
				break ;
			case spawnObjectTypes.HippieFemale: 
				pool = hippieFemalePool ; 
				break ;
			case spawnObjectTypes.Hobo: 
				pool = hoboPool ; 
				break ;
			case spawnObjectTypes.Jogger: 
				pool = joggerPool ; 
				break ;
			case spawnObjectTypes.JungleGym: 
				pool = jungleGymPool ; 
				break ;
			case spawnObjectTypes.KarateKid: 
				pool = karateKidPool ; 
				break ;
			case spawnObjectTypes.LaxPickup: 
				pool = laxPickupPool ; 
				break ;
			case spawnObjectTypes.Mime: 
				pool = mimePool ; 
				break ;
			case spawnObjectTypes.Oldman: 
				pool = oldmanPool ; 
				break ;
			case spawnObjectTypes.Painter: 
				pool = painterPool ; 
				break ;		
			case spawnObjectTypes.Proposal: 
				pool = proposalPool ; 
				break ;
			case spawnObjectTypes.Rock1: 
				pool = rock1Pool ; 
				break ;
			case spawnObjectTypes.Rock2: 
				pool = rock2Pool ; 
				break ;
			case spawnObjectTypes.Statue: 
				pool = statuePool ; 
				break ;
			case spawnObjectTypes.Wedding: 
				pool = weddingPool ; 
				break ;
			case spawnObjectTypes.Well: 
				pool = wellPool ; 
				break ;
			case spawnObjectTypes.Yoga: 
				pool = yogaPool ; 
				break ;
			default:
				// A value with no pool is redrawn without counting as a failure.
				continue ;
			}
			
			
			for(int i = 0  ; i < pool.Length ; i ++)
			{
				// Readiness is judged by state, not by whether the object is active.
				if(pool[i].state == SpawnAble.State.READYTOSPAWN)
				{
					SpawnAble sa = pool[i] ;
					sa.OnSpawn() ;
					return sa ;
				}
			}
			
			numOfSpawnFails ++ ;
			
			if(m_currentLevelIsLong)
			{
				if(numOfSpawnFails == longLevels[m_currentLongLevel].probabilityRange.Length  )
				{
					return null ;
				}
			}else if(numOfSpawnFails == shortLevels[m_currentShortLevel].probabilityRange.Length)
			{
				return null ;
			}
		}
	}
	
	/// <summary>
	/// Marks the object ready for SpawnNextEnemy to reuse and deactivates it. The object stays in
	/// its pool array throughout, so returning only changes its state.
	/// </summary>
	public void ReturnEnemy(SpawnAble a_pooAble)
	{ 
		a_pooAble.state = SpawnAble.State.READYTOSPAWN ;
		a_pooAble.gameObject.SetActiveRecursively(false) ;
	}
	
}
