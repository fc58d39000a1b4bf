/*
 * The game's main scene, built in code by the host (the Unity scene file is not here): the camera,
 * GameController with its screens and tagged GUI buttons, Sounds, ScreenFlash, Score, PointsDisplay,
 * the bird, TouchInput, the ground and floor, ads, achievements, and the Spawner with a prefab for
 * every spawnObjectTypes value. Tables hold what repeats; values are the plainest that play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using T = Spawner.spawnObjectTypes;
using C = SpawnAble.CounterType;

public static class MainScene
{
	/// <summary>
	/// Ground-level spawnables start at this height. BuildSpawnable compares a_y with it to give
	/// them a 0.3-tall collider instead of 0.2, so rows must pass this constant itself.
	/// </summary>
	private const float c_groundY = -0.35f;
	/// <summary>
	/// Every spawnable prefab's root is placed at this x.
	/// </summary>
	private const float c_spawnX = 2.5f;
	/// <summary>
	/// GUI screens sit at this z, between the camera at -10 and the world at 0. The blackout and
	/// fade objects use c_guiZ - 1 (-6), which puts them nearer the camera than the buttons.
	/// </summary>
	private const float c_guiZ = -5f;

	/// <summary>
	/// One row per GUI button: GameController screen field, tag, position. Buttons that are active
	/// at the same time (start and in-game screens for 1.1 s after btn_Start) never overlap.
	/// </summary>
	private static readonly (string screen, string tag, float x, float y)[] s_buttons =
	{
		("guiStart", "btn_Start", -1.2f, 0.8f), ("guiStart", "btn_Credit", -0.6f, 0.8f),
		("guiStart", "btn_Tute", 0f, 0.8f), ("guiStart", "btn_OpenFeint", 0.6f, 0.8f), ("guiStart", "btn_Sound", 1.2f, 0.8f),
		("guiInGame", "LeftBtn", -1.4f, -0.85f), ("guiInGame", "RightBtn", -0.95f, -0.85f),
		("guiInGame", "TopBtn", -0.5f, -0.85f), ("guiInGame", "BottomBtn", -0.05f, -0.85f),
		("guiInGame", "DropBtn", 0.9f, -0.85f), ("guiInGame", "LaxBtn", 1.35f, -0.85f), ("guiInGame", "btn_Pause", 1.4f, 0.45f),
		("guiPause", "btn_Resume", -0.4f, 0.2f), ("guiPause", "btn_Menu", 0.4f, 0.2f),
		("guiTute", "btn_Menu", 0f, -0.4f), ("guiCredits", "btn_Menu", 0f, -0.4f),
		("guiScore", "btn_Scroll", -0.6f, 0f), ("guiScore", "btn_Menu", 1.2f, -0.6f),
		("guiQuitCheck", "btn_QuitNo", -0.4f, -0.2f), ("guiQuitCheck", "btn_QuitYes", 0.4f, -0.2f)
	};

	/// <summary>
	/// One row per spawnObjectTypes value: Spawner prefab field, class, counter, tag, points, start
	/// height and level (0, 1 long; 2, 3 short). The counters reach every count of the score screen.
	/// </summary>
	private static readonly (T type, string field, Type cls, C counter, string tag, int points, float y, int level)[] s_spawnables =
	{
		(T.AirPlaneEngine, "planeEnginePrefab", typeof(Spawnable_AirPlanePiece), C.Ignore, "SolidObject", 0, 1.4f, 2),
		(T.Anvil, "anvilPrefab", typeof(Spawnable_Anvil), C.Ignore, "SolidObject", 0, 1.4f, 2),
		(T.BirthdayBoy, "birthdayBoyPrefab", typeof(PooAble), C.Children, "PooAble", 10, c_groundY, 0),
		(T.BoobsMcgee, "boobsMcgeePrefab", typeof(PooAble), C.BoobsMcGee, "PooAble", 10, c_groundY, 1),
		(T.BalloonBoy, "balloonBoyPrefab", typeof(Spawnable_Balloon), C.Balloons, "Untagged", 50, c_groundY, 3),
		(T.BoyRunning, "boyRunningPrefab", typeof(PooAble), C.Runners, "PooAble", 10, c_groundY, 0),
		(T.Cake, "cakePrefab", typeof(PooAble_Cake), C.Cakes, "PooAble", 20, c_groundY, 1),
		(T.Cyclist, "cyclistPrefab", typeof(PooAble), C.Cyclists, "PooAble", 10, c_groundY, 0),
		(T.Dog, "dogPrefab", typeof(PooAble), C.Dogs, "PooAble", 10, c_groundY, 0),
		(T.Eagle, "eaglePrefab", typeof(PooAble_Eagle), C.Eagles, "PooAble", 30, 0f, 2),
		(T.Eagle2, "eagle2Prefab", typeof(PooAble_Eagle), C.Eagles, "PooAble", 30, 0f, 3),
		(T.EagleFeet, "eagleFeetPrefab", typeof(Spawnable_EagleFeet), C.Ignore, "SolidObject", 0, 0.65f, 2),
		(T.RichardSimmons, "richardSimmonPrefab", typeof(PooAble), C.Joggers, "PooAble", 10, c_groundY, 1),
		(T.GirlRunning, "girlRunningPrefab", typeof(PooAble), C.Runners, "PooAble", 10, c_groundY, 0),
		(T.HeliKid, "heliKidPrefab", typeof(PooAble_Helicopter), C.HeliKids, "PooAble", 20, c_groundY, 3),
		(T.HippieMale, "hippieMalePrefab", typeof(PooAble), C.Hippies, "PooAble", 10, c_groundY, 1),
		(T.HippieFemale, "hippieFemalePrefab", typeof(PooAble), C.Hippies, "PooAble", 10, c_groundY, 1),
		(T.Hobo, "hoboPrefab", typeof(PooAble), C.Hobos, "PooAble", 10, c_groundY, 1),
		(T.Jogger, "joggerPrefab", typeof(PooAble), C.Joggers, "PooAble", 10, c_groundY, 0),
		(T.JungleGym, "jungleGymPrefab", typeof(PooAble_Statue), C.JungleGyms, "PooAble", 20, c_groundY, 3),
		(T.KarateKid, "karateKidPrefab", typeof(PooAble), C.KarateBoys, "PooAble", 10, c_groundY, 1),
		(T.LaxPickup, "laxPickupPrefab", typeof(Pickup), C.Ignore, "Lax", 0, 0.3f, 0),
		(T.Mime, "mimePrefab", typeof(PooAble_Mime), C.MimeArtists, "PooAble", 15, c_groundY, 3),
		(T.Oldman, "oldmanPrefab", typeof(PooAble), C.Elderly, "PooAble", 10, c_groundY, 0),
		(T.Painter, "painterPrefab", typeof(PooAble), C.Artists, "PooAble", 10, c_groundY, 0),
		(T.Proposal, "proposalPrefab", typeof(PooAble), C.Proposals, "PooAble", 15, c_groundY, 1),
		(T.Rock1, "rock1Prefab", typeof(PooAble), C.Rocks, "PooAble", 5, c_groundY, 2),
		(T.Rock2, "rock2Prefab", typeof(PooAble), C.Rocks, "PooAble", 5, c_groundY, 3),
		(T.Statue, "statuePrefab", typeof(PooAble_Statue), C.Statues, "PooAble", 20, c_groundY, 1),
		(T.Wedding, "weddingPrefab", typeof(Spawnable_Wedding), C.Ignore, "Untagged", 200, c_groundY, 3),
		(T.Well, "wellPrefab", typeof(PooAble), C.Wells, "PooAble", 5, c_groundY, 2),
		(T.Yoga, "yogaPrefab", typeof(PooAble), C.Yogis, "PooAble", 10, c_groundY, 1)
	};

	/// <summary>
	/// The wedding's nine guests: Spawnable_Wedding field and counter.
	/// </summary>
	private static readonly (string field, C counter)[] s_guests =
	{
		("groomMan1", C.Groomsmen), ("groomMan2", C.Groomsmen), ("groomMan3", C.Groomsmen), ("groom", C.Grooms),
		("priest", C.Priests), ("bride", C.Brides), ("bridesmaid1", C.Bridesmaids), ("bridesmaid2", C.Bridesmaids),
		("bridesmaid3", C.Bridesmaids)
	};

	/// <summary>
	/// Empties the engine's scene and builds the main scene; the first EngineHost.Frame loads it.
	/// </summary>
	public static void Build()
	{
		EngineHost.Reset();
		// The scripts' singletons point into the previous scene until their Awake runs again.
		foreach (Type type in typeof(GameController).Assembly.GetTypes())
		{
			// Each type in the game's assembly is checked for a public static field named
			// "current"; types without one get null and are skipped.
			FieldInfo current = type.GetField("current", BindingFlags.Public | BindingFlags.Static);
			// Open generic type definitions are left out because reflection cannot set a static
			// field on a type that still has generic parameters.
			if (current != null && !type.IsGenericTypeDefinition)
			{
				current.SetValue(null, null);
			}
		}

		// The camera is orthographic with size 1, so it sees y from -1 to 1. The button rows at
		// 0.8 and -0.85 and the floor at -0.7 all fall inside that range.
		Camera camera = Obj("Main Camera", null, 0f, 0f, -10f).AddComponent<Camera>();
		// This tag is what lets Camera.main find the camera, and Player.ScreenPoint relies on
		// Camera.main.
		camera.tag = "MainCamera";
		camera.orthographicSize = 1f;

		GameObject ground = Obj("Ground", null, 0f, -0.7f);
		Rend(ground);
		// This single ScrollUv_X is handed to both the bird and the spawner, so both read the same
		// ground scroll.
		ScrollUv_X groundScroll = ground.AddComponent<ScrollUv_X>();
		groundScroll.scrollSpeed = 0.2f;
		// The floor spans y -0.9 to -0.5 and is tagged "Floor". Poo hides itself when it hits an
		// object with this tag.
		Part(null, "Floor", "Floor", 0f, -0.7f, 12f, 0.4f);

		BuildGui();
		BuildBird(groundScroll);
		BuildSpawner(groundScroll);
	}

	private static void BuildGui()
	{
		GameController gc = New<GameController>();
		// The blackout is not parented to any screen, so the loop that deactivates screens below
		// leaves it as it is.
		gc.startingBlackOut = Obj("StartingBlackOut", null, 0f, 0f, c_guiZ - 1f);
		// Empty arrays rather than null mean the controller has no scrollers and no start
		// animations listed.
		gc.itemsToStopXScrolling = new ScrollUv_X[0];
		gc.animationsAtStartToActivate = new Animation[0];
		TouchInput touch = New<TouchInput>();
		CU_Achievements achievements = New<CU_Achievements>();
		// The connecting graphic shares btn_OpenFeint's position and starts inactive. Snapshot
		// reports it as "+spinner" only while it is active.
		GameObject connecting = Obj("ConnectingGraphic", null, 0.6f, 0.8f, c_guiZ);
		connecting.active = false;
		achievements.connectingGraphic = connecting.transform;
		New<CU_Ads>();

		// The first row that names a screen creates that screen's root object, and later rows
		// reuse it. This is why btn_Menu gets a separate copy under each of its four screens.
		Dictionary<string, GameObject> screens = new Dictionary<string, GameObject>();
		// Only the drop and lax buttons use this collection; its two names are looked up by
		// GetSpriteIdByName.
		tk2dSpriteCollectionData buttonSprites = new tk2dSpriteCollectionData { spriteNames = new[] { "Buttons0001", "Buttons0003" } };
		foreach (var b in s_buttons)
		{
			if (!screens.ContainsKey(b.screen))
			{
				screens[b.screen] = Obj(b.screen, null, 0f, 0f, c_guiZ);
				// The screen column must name a public GameObject field of GameController, because
				// Set assigns it by reflection.
				Set(gc, b.screen, screens[b.screen]);
			}
			bool scroll = b.tag == "btn_Scroll";
			// Every button gets a 0.35 × 0.25 box except the score list's scroll area, which gets
			// 0.8 × 1.2. For example, start-screen buttons sit 0.6 apart, leaving 0.25 between
			// their boxes, and the in-game arrows sit 0.45 apart, leaving 0.1.
			GameObject button = Part(screens[b.screen], b.tag, b.tag, b.x, b.y, scroll ? 0.8f : 0.35f, scroll ? 1.2f : 0.25f);
			// Player.FindButton only considers colliders on this layer, so a button without it
			// cannot be tapped.
			button.layer = LayerMask.NameToLayer("GUI");
			switch (b.tag)
			{
				case "DropBtn":
				case "LaxBtn":
					tk2dSprite sprite = button.AddComponent<tk2dSprite>();
					sprite.collection = buttonSprites;
					sprite.spriteId = sprite.GetSpriteIdByName(b.tag == "DropBtn" ? "Buttons0003" : "Buttons0001");
					// TouchInput receives the sprite rather than the GameObject; Snapshot reads
					// the lax button's alpha through this field.
					Set(touch, b.tag == "DropBtn" ? "dropButton" : "laxButton", sprite);
					break;
				case "btn_OpenFeint":
					achievements.achievementWindowButton = button;
					achievements.achievementSprite = button.AddComponent<tk2dSprite>();
					// The OpenFeint button gets its own one-name collection, separate from
					// buttonSprites.
					achievements.achievementSprite.collection = new tk2dSpriteCollectionData { spriteNames = new[] { "ButtonOpenfeint" } };
					break;
				case "btn_Sound":
					// The sound on and off objects are children of the button at its centre, so
					// they are shown and hidden together with the start screen.
					gc.soundOnSprite = Obj("SoundOn", button, 0f, 0f);
					gc.soundOffSprite = Obj("SoundOff", button, 0f, 0f);
					break;
			}
		}
		AddAnimation(gc.guiStart, "StartScreenIn");
		// The level-up screen has no button rows, so it is built here rather than in the loop
		// above.
		gc.guiLevelUp = Obj("guiLevelUp", null, 0f, 0.5f, c_guiZ);
		AddAnimation(gc.guiLevelUp, "LevelUp");

		// Score: every text mesh field by reflection; the counts scroll as one list on the score screen.
		Score score = New<Score>();
		score.typeCounterScrollSpeed = 10f;
		// The counter list is a child of the score screen and starts at the y held in Score's
		// counterScrollStart.
		GameObject counterList = Obj("TypeCounter", gc.guiScore, 0.6f, score.counterScrollStart);
		score.typeCounterTransform = counterList.transform;
		int line = 0;
		// Every public tk2dTextMesh field of Score gets an object of the same name. A field whose
		// name starts with "txtCount" goes into the scrolling list, ingameTextMesh goes onto the
		// in-game screen, and all others go onto the score screen.
		foreach (FieldInfo field in typeof(Score).GetFields())
		{
			if (field.FieldType == typeof(tk2dTextMesh))
			{
				GameObject parent = field.Name == "ingameTextMesh" ? gc.guiInGame : field.Name.StartsWith("txtCount") ? counterList : gc.guiScore;
				field.SetValue(score, Obj(field.Name, parent, 0f, 0.9f - 0.15f * line++).AddComponent<tk2dTextMesh>());
			}
		}
		foreach (GameObject screen in screens.Values)
		{
			// Screens are switched off only after all their children exist, so every button and
			// text also starts inactive; FindButton then finds none until a screen is switched on.
			screen.SetActiveRecursively(false);
		}
		gc.guiLevelUp.SetActiveRecursively(false);

		PointsDisplay points = New<PointsDisplay>();
		points.textObject = Obj("PointsText", null, 0f, 0f);
		points.textObject.AddComponent<tk2dTextMesh>();
		// The text object is marked as a template in the same way as the poo and the spawnable
		// prefabs.
		EngineHost.MarkPrefab(points.textObject);
		points.textObjectCount = 10;
		points.textYMoveSpeed = 0.3f;

		Sounds sounds = New<Sounds>();
		sounds.mainTheme = Audio(sounds.gameObject, "MainTheme");
		sounds.ambientTheme = Audio(sounds.gameObject, "AmbientTheme");
		// Both themes start silent; Snapshot prints a theme's volume only while it is playing.
		sounds.mainTheme.volume = sounds.ambientTheme.volume = 0f;

		ScreenFlash flash = New<ScreenFlash>();
		flash.fadeObject = Obj("FadeObject", flash.gameObject, 0f, 0f, c_guiZ - 1f);
		// ScreenFlash keeps the renderer's shared material, and Snapshot reads that material's
		// alpha.
		flash.fadeObjectMaterial = Rend(flash.fadeObject).sharedMaterial;
	}

	private static void BuildBird(ScrollUv_X a_ground)
	{
		GameObject go = Obj("Bird", null, -1f, 0.3f);
		go.tag = "Player";
		// Only the two explode clips carry a trigger on their last frame; the flying clip loops
		// and the rest play once.
		Sprite(go, Clip("Bird_Fly", true, false), Clip("Bird_QuickPoo", false, false), Clip("BirdLaxCharge", false, false),
			Clip("BirdPoopExplode", false, true), Clip("Bird_Explode", false, true));
		Rend(go);
		Animation spawn = AddAnimation(go, "Spawn");
		// Spawn_NoAd has the same one-second length as Spawn, and SpawnClipPose watches both
		// clips.
		spawn.AddClip(new AnimationClip { length = 1f }, "Spawn_NoAd");
		Rigidbody body = go.AddComponent<Rigidbody>();
		// With gravity off and a drag of 4, the bird only moves when something sets its velocity
		// or force, and it slows down afterwards.
		body.useGravity = false;
		body.drag = 4f;
		Box(go, 0.2f, 0.15f);
		// SpawnClipPose needs the Animation and Rigidbody added above, because its LateUpdate
		// reads both.
		go.AddComponent<SpawnClipPose>();
		Bird bird = go.AddComponent<Bird>();
		bird.moveSpeed = 500f;
		bird.groundObject = a_ground;
		bird.laxChargeSound = Audio(go, "LaxCharge");
		bird.laxExplodeSound = Audio(go, "LaxExplode");
		bird.collisionSound = Audio(go, "Collision");
		bird.laxAttackSound = Audio(go, "LaxAttack");
		bird.pooSounds = new[] { new AudioClip { name = "Poo" } };
		// The particles start at the bird's starting point as a separate, inactive object, not as
		// a child of the bird.
		bird.pooExplodeParticles = Obj("PooExplodeParticles", null, -1f, 0.3f);
		Rend(bird.pooExplodeParticles);
		bird.pooExplodeParticles.active = false;

		// A spray of n drops (3..10) fans out evenly over 60 degrees.
		bird.laxSprayAmounts = new PooSpray[8];
		// Index i holds a spray of i + 3 drops, so the eight entries cover 3 to 10 drops.
		for (int i = 0; i < bird.laxSprayAmounts.Length; i++)
		{
			int drops = i + 3;
			bird.laxSprayAmounts[i] = new PooSpray { zrotation = new float[drops] };
			for (int j = 0; j < drops; j++)
			{
				// The angles run from -30 to +30 in even steps. For 5 drops, j = 0..4 gives -30,
				// -15, 0, 15 and 30. drops - 1 is never below 2, so the division is always
				// defined.
				bird.laxSprayAmounts[i].zrotation[j] = -30f + 60f * j / (drops - 1);
			}
		}

		GameObject poo = Obj("Poo", null, 0f, 0f);
		Sprite(poo, Clip("Poo_Normal", true, false), Clip("Poo_Large", true, false));
		// Gravity is off because Poo.Drop sets the drop's full velocity itself, along its turned
		// down direction.
		poo.AddComponent<Rigidbody>().useGravity = false;
		Box(poo, 0.05f, 0.05f);
		Poo pooScript = poo.AddComponent<Poo>();
		// These names must match the two clips given to Sprite just above, since Drop plays them
		// by name.
		pooScript.normalSpriteAnimationName = "Poo_Normal";
		pooScript.largeSpriteAnimationName = "Poo_Large";
		EngineHost.MarkPrefab(poo);
		bird.pooPrefab = poo;
	}

	private static void BuildSpawner(ScrollUv_X a_ground)
	{
		Spawner spawner = New<Spawner>();
		spawner.groundScroll = a_ground;
		spawner.timeBetweenSpawns_Min = 1.5f;
		// The time between spawns is bounded to 1.5–3 seconds.
		spawner.timeBetweenSpawns_Max = 3f;
		spawner.background = Obj("Sky", null, 0f, 0f).AddComponent<RageSpline>();
		spawner.cloud1Material = Rend(Obj("Clouds1", null, 0f, 0.6f)).sharedMaterial;
		spawner.cloud2Material = Rend(Obj("Clouds2", null, 0f, 0.7f)).sharedMaterial;
		// The first variation keeps ColorSettings' defaults; the other two set only the colours
		// listed.
		spawner.colorSettingsVariations = new[]
		{
			new ColorSettings(),
			new ColorSettings { colorOfSkyTop = new Color(0.9f, 0.5f, 0.3f, 1f), colorOfSkyBtm = new Color(1f, 0.8f, 0.5f, 1f), colorOfClouds1Tint = new Color(0.6f, 0.4f, 0.4f, 1f) },
			new ColorSettings { colorOfSkyTop = new Color(0.1f, 0.1f, 0.3f, 1f), colorOfSkyBtm = new Color(0.3f, 0.3f, 0.5f, 1f), colorOfClouds2Tint = new Color(0.3f, 0.3f, 0.4f, 1f) }
		};

		foreach (var row in s_spawnables)
		{
			GameObject prefab = BuildSpawnable(row.type, row.cls, row.counter, row.tag, row.points, row.y);
			EngineHost.MarkPrefab(prefab);
			// The field column names the Spawner prefab field that receives this row's object.
			Set(spawner, row.field, prefab);
		}
		// The long levels last 20 s and the short ones 10 s. Each level's list comes from the
		// level column.
		spawner.longLevels = new[] { Level(0, 20f), Level(1, 20f) };
		spawner.shortLevels = new[] { Level(2, 10f), Level(3, 10f) };
	}

	private static LevelSettings Level(int a_level, float a_seconds)
	{
		// Rows keep table order. For example, level 3 yields BalloonBoy, Eagle2, HeliKid,
		// JungleGym, Mime, Rock2 and Wedding. Only objectType is set in each entry.
		spawnObjectSettings[] objects = s_spawnables.Where(r => r.level == a_level).Select(r => new spawnObjectSettings { objectType = r.type }).ToArray();
		return new LevelSettings { levelTimeInSeconds = a_seconds, objectsInThisLevel = objects };
	}

	/// <summary>
	/// A spawnable prefab: off-screen right, a life and a death clip, a collider, and what its class
	/// needs. Plain death clips end on a trigger frame (back to the pool); multi-hit targets, eagles
	/// and balloons keep theirs without one, stay and return when scrolled off.
	/// </summary>
	private static GameObject BuildSpawnable(T a_type, Type a_class, C a_counter, string a_tag, int a_points, float a_y)
	{
		// The enum name is also the clip prefix, giving names such as "Cake_Life" and
		// "Cake_Death".
		string name = a_type.ToString();
		GameObject go = Obj(name, null, c_spawnX, a_y);
		go.tag = a_tag;
		bool stays = a_class == typeof(PooAble_Cake) || a_class == typeof(PooAble_Statue) || a_class == typeof(PooAble_Eagle) || a_class == typeof(Spawnable_Balloon);
		// The death clip gets a last-frame trigger only for classes that do not stay.
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip> { Clip(name + "_Life", true, false), Clip(name + "_Death", false, !stays) };
		tk2dAnimatedSprite sprite = Sprite(go);
		// Balloons and weddings get no root collider; their colliders are on the child parts built
		// below.
		if (a_class != typeof(Spawnable_Balloon) && a_class != typeof(Spawnable_Wedding))
		{
			Box(go, 0.15f, a_y == c_groundY ? 0.3f : 0.2f);
		}
		// Every class in the table must derive from SpawnAble, or this cast fails.
		SpawnAble spawnable = (SpawnAble)go.AddComponent(a_class);
		Target(spawnable, a_type, a_counter, name, a_points);
		bool faller = spawnable is Spawnable_Anvil || spawnable is Spawnable_AirPlanePiece;
		// The anvil and the airplane piece do not move with the ground during their life; every
		// other spawnable does.
		spawnable.moveAtSpeedOfGroundDuringLife = !faller;
		// Plain PooAble and Pickup-free classes match no case here other than their own, and a
		// plain PooAble keeps only its life and death clips.
		switch (spawnable)
		{
			case PooAble_Cake _:
			case PooAble_Statue _:
				for (int stage = 2; stage <= 3; stage++)
				{
					clips.Add(Clip(name + "_DeathStage" + stage, false, false));
					// The stage fields are set by name. For Cake this means spriteAnim_DeathStage2
					// = "Cake_DeathStage2", and each stage is worth the row's 20 points.
					Set(spawnable, "spriteAnim_DeathStage" + stage, name + "_DeathStage" + stage);
					Set(spawnable, "pointsForDeathStage" + stage, a_points);
				}
				if (spawnable is PooAble_Cake cake)
				{
					// The candles are a child 0.2 above the cake, and only their renderer is kept.
					cake.candlesRenderer = Rend(Obj("Candles", go, 0f, 0.2f));
				}
				break;
			case PooAble_Eagle eagle:
				clips.Add(Clip(name + "_HitGround", false, false));
				eagle.hitGroundSpriteAnim = name + "_HitGround";
				// The eagle's groundPos of -0.4 lies above the floor's top at -0.5.
				eagle.groundPos = -0.4f;
				break;
			case PooAble_Helicopter heli:
				// The helicopter is its own tagged child with a collider and an animated sprite,
				// set 0.35 above the kid.
				heli.helicopter = Part(go, "helicopter", "Helicopter", 0f, 0.35f, 0.2f, 0.15f);
				Sprite(heli.helicopter, Clip("Heli_Start", true, false), Clip("Heli_Death", false, false));
				heli.heliStartSpriteAnim = "Heli_Start";
				heli.heliDeathSpriteAnim = "Heli_Death";
				break;
			case Pickup pickup:
				pickup.isKilledIfTouchedByBird = true;
				// A pickup's height is limited to the range 0.1 to 0.7.
				pickup.minYPos = 0.1f;
				pickup.maxYPos = 0.7f;
				break;
			case Spawnable_Balloon balloon:
				balloon.points = a_points;
				Part(go, "Holder", "Balloon_Holder", 0f, 0f, 0.15f, 0.3f);
				// Only the holder, the live string and the balloon have colliders, each with its
				// own tag. The death string takes the live string's position and has no collider.
				balloon.balloonStringAlive = Part(go, "StringAlive", "Balloon_HitZone", 0.05f, 0.35f, 0.04f, 0.4f);
				balloon.balloon = Part(go, "Balloon", "Balloon_Danger", 0.05f, 0.7f, 0.2f, 0.2f);
				balloon.balloonStringDeath = Obj("StringDeath", go, 0.05f, 0.35f);
				Sprite(balloon.balloonStringAlive, Clip("String_Life", true, false));
				Sprite(balloon.balloonStringDeath, Clip("String_Death", false, false));
				Sprite(balloon.balloon, Clip("Balloon_Start", true, false), Clip("Balloon_Death", false, false));
				balloon.balloonStringAnim_Death = "String_Death";
				balloon.balloonAnim_Start = "Balloon_Start";
				balloon.balloonAnim_Death = "Balloon_Death";
				break;
			case Spawnable_Anvil _:
			case Spawnable_AirPlanePiece _:
				// Same fields in both classes; the shadow is a sprite for the anvil, a spline for the piece.
				string prefix = spawnable is Spawnable_Anvil ? "anvil" : "airPiece";
				// The local y of -0.5 - a_y puts the shadow at world y -0.5. For the anvil at 1.4
				// that means a local y of -1.9.
				GameObject shadow = Obj("Shadow", go, 0f, -0.5f - a_y);
				shadow.AddComponent(spawnable is Spawnable_Anvil ? typeof(tk2dSprite) : typeof(RageSpline));
				Set(spawnable, "shadowGameObject", shadow);
				Set(spawnable, "arrowGameObject", Arrow(go));
				// The prefix picks the class's own field names, for example
				// anvilYPosForShadowClear or airPieceYPosForShadowClear.
				Set(spawnable, prefix + "YPosForShadowClear", 1f);
				Set(spawnable, prefix + "YPosForShadowFull", 0.2f);
				Set(spawnable, "minXPos", -0.6f);
				Set(spawnable, "maxXPos", 1.4f);
				foreach (string sound in new[] { "warningSound", "fallingSound", "groundSound" })
				{
					Set(spawnable, sound, Audio(go, sound));
				}
				Rigidbody body = go.AddComponent<Rigidbody>();
				// The body is kinematic, so physics does not move it even though gravity is on.
				body.isKinematic = true;
				body.useGravity = true;
				break;
			case Spawnable_EagleFeet feet:
				// The eagle feet start at 0.65, so their arrow sits at local y 0.2, which is world
				// y 0.85.
				feet.arrowGameObject = Arrow(go);
				AddAnimation(go, "EagleFeet_Sweep");
				feet.warningSound = Audio(go, "Warning");
				feet.lifeSound = Audio(go, "Life");
				break;
			case Spawnable_Wedding wedding:
				wedding.pointsWhenAllDead = a_points;
				for (int i = 0; i < s_guests.Length; i++)
				{
					// Guest i is placed 0.15·i along the wedding, so the ninth guest is at 1.2.
					// Each guest is tagged PooAble, which lets a dropped poo reach its OnPooTouch.
					GameObject guestObject = Part(go, s_guests[i].field, "PooAble", 0.15f * i, 0f, 0.12f, 0.3f);
					Sprite(guestObject, Clip("Guest_Life", true, false), Clip("Guest_Death", false, false));
					PooAble_WeddingGuest guest = guestObject.AddComponent<PooAble_WeddingGuest>();
					// Each guest uses the "Guest" clips and is worth 10 points. Its myType stays
					// Wedding, so Snapshot tells guests apart by their counter.
					Target(guest, a_type, s_guests[i].counter, "Guest", 10);
					Set(wedding, s_guests[i].field, guest);
				}
				break;
		}
		// The clip list is assigned last because the cake, statue and eagle cases add clips after
		// the sprite was created.
		sprite.anim = new tk2dSpriteAnimation { clips = clips.ToArray() };
		return go;
	}

	private static void Target(SpawnAble a_spawnable, T a_type, C a_counter, string a_clipPrefix, int a_points)
	{
		a_spawnable.myType = a_type;
		a_spawnable.counterType = a_counter;
		a_spawnable.lifeSpriteAnimationName = a_clipPrefix + "_Life";
		a_spawnable.deathSpriteAnimationName = a_clipPrefix + "_Death";
		// Every target, guests included, gets a self-destruct time of 10 seconds.
		a_spawnable.timeTillSelfDestruct = 10f;
		// Only PooAble targets receive points here; the balloon and the wedding set their own
		// points in BuildSpawnable.
		if (a_spawnable is PooAble)
		{
			((PooAble)a_spawnable).points = a_points;
		}
	}

	/// <summary>
	/// The warning arrow of a hazard, at the top of the screen.
	/// </summary>
	private static GameObject Arrow(GameObject a_parent)
	{
		// Subtracting the parent's world y places the arrow at world y 0.85 wherever its parent
		// starts. This holds because the parents are root objects.
		GameObject arrow = Obj("Arrow", a_parent, 0f, 0.85f - a_parent.transform.position.y);
		Sprite(arrow, Clip("Arrow_Blink", true, false));
		return arrow;
	}

	/// <summary>
	/// Host stand-in for the position curve of the bird's "Spawn" and "Spawn_NoAd" clips, which the
	/// stand-in engine's clips cannot carry: while one plays, the clip holds the bird at its start
	/// position, still, as the real clip brings it back after a death.
	/// </summary>
	public class SpawnClipPose : MonoBehaviour
	{
		private Vector3 m_start;

		private void Awake()
		{
			// Obj sets the position before any component is added, so this reads the bird's
			// starting point.
			m_start = transform.position;
		}

		private void LateUpdate()
		{
			// LateUpdate runs after the frame's Update calls, so it overrides any movement made
			// earlier in the frame.
			if (animation.IsPlaying("Spawn") || animation.IsPlaying("Spawn_NoAd"))
			{
				transform.position = m_start;
				// Zeroing the velocity stops physics from carrying the bird away from the held
				// position.
				rigidbody.velocity = Vector3.zero;
			}
		}
	}

	#region Plain helpers
	/// <summary>
	/// A new object at that local position under a_parent (world position without parent).
	/// </summary>
	private static GameObject Obj(string a_name, GameObject a_parent, float a_x, float a_y, float a_z = 0f)
	{
		GameObject go = new GameObject(a_name);
		if (a_parent != null)
		{
			// The parent is set before localPosition, so the coordinates given are relative to
			// that parent.
			go.transform.parent = a_parent.transform;
		}
		go.transform.localPosition = new Vector3(a_x, a_y, a_z);
		return go;
	}

	/// <summary>
	/// Inside this method T is the method's type parameter, not the spawnObjectTypes alias. The new
	/// object is a root named after the component's type and placed at the origin.
	/// </summary>
	private static T New<T>() where T : Component, new()
	{
		return Obj(typeof(T).Name, null, 0f, 0f).AddComponent<T>();
	}

	/// <summary>
	/// A tagged child with a box collider of that size.
	/// </summary>
	private static GameObject Part(GameObject a_parent, string a_name, string a_tag, float a_x, float a_y, float a_width, float a_height)
	{
		GameObject go = Obj(a_name, a_parent, a_x, a_y);
		go.tag = a_tag;
		Box(go, a_width, a_height);
		return go;
	}

	private static BoxCollider Box(GameObject a_go, float a_width, float a_height)
	{
		BoxCollider box = a_go.AddComponent<BoxCollider>();
		// The box depth is fixed at 1 so colliders at different z values can still meet.
		box.size = new Vector3(a_width, a_height, 1f);
		return box;
	}

	private static MeshRenderer Rend(GameObject a_go)
	{
		MeshRenderer renderer = a_go.AddComponent<MeshRenderer>();
		// Each call creates a new material named after its object, so renderers never share one.
		renderer.sharedMaterial = new Material { name = a_go.name };
		return renderer;
	}

	private static AudioSource Audio(GameObject a_parent, string a_name)
	{
		AudioSource source = Obj(a_name, a_parent, 0f, 0f).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = a_name };
		return source;
	}

	/// <summary>
	/// An Animation whose default clip (about 1 s) has that name.
	/// </summary>
	private static Animation AddAnimation(GameObject a_go, string a_clipName)
	{
		Animation animation = a_go.AddComponent<Animation>();
		animation.clip = new AnimationClip { length = 1f };
		// The default clip and the named clip are the same instance, so playing the object's
		// default clip plays this name.
		animation.AddClip(animation.clip, a_clipName);
		return animation;
	}

	/// <summary>
	/// A four-frame clip at 12 fps; a_trigger marks its last frame with triggerEvent.
	/// </summary>
	private static tk2dSpriteAnimationClip Clip(string a_name, bool a_loop, bool a_trigger)
	{
		tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[4];
		for (int i = 0; i < frames.Length; i++)
		{
			// There are four frames with sprite ids 0 to 3. At 12 fps one pass takes about 0.33 s,
			// and the trigger, when asked for, is on frame 3 only.
			frames[i] = new tk2dSpriteAnimationFrame { spriteId = i, triggerEvent = a_trigger && i == frames.Length - 1 };
		}
		tk2dSpriteAnimationClip.WrapMode wrap = a_loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
		return new tk2dSpriteAnimationClip { name = a_name, fps = 12f, frames = frames, wrapMode = wrap };
	}

	private static tk2dAnimatedSprite Sprite(GameObject a_go, params tk2dSpriteAnimationClip[] a_clips)
	{
		tk2dAnimatedSprite sprite = a_go.AddComponent<tk2dAnimatedSprite>();
		sprite.anim = new tk2dSpriteAnimation { clips = a_clips };
		return sprite;
	}

	private static void Set(object a_target, string a_field, object a_value)
	{
		// Set finds only public fields. An unknown name makes GetField return null, and the call
		// then throws.
		a_target.GetType().GetField(a_field).SetValue(a_target, a_value);
	}
	#endregion
}
