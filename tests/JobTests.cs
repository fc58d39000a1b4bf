/*
 * Jobs 1 to 16: the main scene of the example played by touches on its buttons, as a player would.
 */
using System.IO;
using UnityEngine;
using Xunit;
using com.velbenex.openfeint;
using T = Spawner.spawnObjectTypes;

/// <summary>
/// Each fact drives the whole scene as a player would, through Play (new game, round start,
/// spawning, dropping on a target, dying) and Player (tapping, holding or dragging named buttons,
/// waiting simulated seconds). It then checks game state, score, GUI, sounds and the plugin records
/// for achievements, scores and ads. Each wait is sized to land just before or just after the
/// moment a change is expected. Facts that check achievements or leaderboard scores first tap
/// btn_OpenFeint and wait 0.6 s, which the achievements fact shows is enough time for sign-in to
/// finish.
/// </summary>
public class JobTests : System.IDisposable
{
	/// <summary>
	/// No script threw on the way (the engine logs a script's exception and goes on, as Unity does).
	/// </summary>
	public void Dispose()
	{
		// xUnit disposes each instance after its fact, so a fact whose own checks pass still fails
		// here if any script threw during it.
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void Launch_plays_the_movie_then_shows_the_start_screen_one_second_later()
	{
		using (LogCapture log = new LogCapture())
		{
			Play.Build();
			// At 0.9 s the movie is logged but the start GUI is still off; 0.2 s more passes the
			// one-second mark at which the start screen, theme, bird spawn and banner are
			// expected.
			Player.Wait(0.9f);
			Assert.Contains("[movie] intro.mp4", log.Text);
			Assert.False(GameController.current.guiStart.active);

			Player.Wait(0.2f);
			Assert.Equal(GameController.GameState.StartScreen, GameController.current.gameState);
			Assert.True(GameController.current.guiStart.active);
			Assert.True(Sounds.current.mainTheme.isPlaying);
			Assert.True(Bird.current.animation.IsPlaying("Spawn"));
			Assert.True(MobclixAndroid.isBannerVisible);
			Player.Wait(1f);
			Assert.Equal(1f, Sounds.current.mainTheme.volume);
		}
	}

	[Fact]
	public void Start_button_begins_a_round_with_a_zero_score_the_ambient_theme_and_spawning()
	{
		Play.NewGame();
		// State, in-game GUI, zeroed eight-digit score and ambient theme change at once, while the
		// main theme and start GUI are only expected gone after the 1.2 s wait.
		Play.StartRound(false);
		Assert.Equal(GameController.GameState.InGame, GameController.current.gameState);
		Assert.True(GameController.current.guiInGame.active);
		Assert.Equal("00000000", Score.current.ingameTextMesh.text);
		Assert.True(Sounds.current.ambientTheme.isPlaying);
		Player.Wait(1.2f);
		Assert.False(Sounds.current.mainTheme.isPlaying);
		Assert.False(GameController.current.guiStart.active);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(SpawnAble)));
	}

	[Fact]
	public void Fly_buttons_move_the_bird_capped_in_speed_inside_the_screen_and_tilted()
	{
		Play.NewGame();
		Play.StartRound();
		Bird bird = Bird.current;
		Vector3 start = bird.transform.position;
		Player.Hold(0.3f, "RightBtn");
		Assert.True(bird.transform.position.x > start.x);
		Assert.True(bird.rigidbody.velocity.magnitude <= bird.maxSpeed + 0.001f);
		Assert.NotEqual(0f, bird.transform.localEulerAngles.z);

		Player.Hold(3f, "TopBtn");
		Assert.InRange(bird.transform.position.y, bird.maxYPosition - 0.05f, bird.maxYPosition + 0.05f);
		Player.Hold(4f, "RightBtn");
		// Viewport x 1 at 10 units from the camera is the right screen edge; the bird must stop
		// 0.23 units inside it, and the left check mirrors this at viewport x 0.
		float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 10)).x - 0.23f;
		Assert.InRange(bird.transform.position.x, right - 0.05f, right + 0.05f);
		Player.Hold(6f, "LeftBtn");
		float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10)).x + 0.23f;
		Assert.InRange(bird.transform.position.x, left - 0.05f, left + 0.05f);
		Assert.Equal(Bird.State.ALIVE, bird.state);
	}

	[Fact]
	public void A_drop_on_a_target_scores_its_points_counts_its_type_and_the_score_counts_up()
	{
		Play.NewGame();
		Play.StartRound();
		SpawnAble oldman = Play.Spawn(T.Oldman);
		Play.DropOn(oldman);
		Assert.Equal(10, Score.current.score);
		Assert.Equal(1, Score.current.countElderly);
		Assert.Contains((tk2dTextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)), text => text.text == "10" && text.name.StartsWith("PointsText"));
		// The shown score trails Score.score: within half a second it must count up to 10, and by
		// then the hit target must be back in its pool, inactive.
		Player.Wait(0.5f);
		Assert.Equal("00000010", Score.current.ingameTextMesh.text);
		Assert.Equal(SpawnAble.State.READYTOSPAWN, oldman.state);
		Assert.False(oldman.gameObject.active);
	}

	[Fact]
	public void Three_hit_targets_score_each_stage_and_grant_their_achievement()
	{
		Play.NewGame();
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.6f);
		Play.StartRound();
		T[] types = { T.Cake, T.Statue, T.JungleGym };
		string[] achievements = { "1424012", "1424062", "1424072" };
		int expected = 0;
		for (int i = 0; i < types.Length; i++)
		{
			SpawnAble target = Play.Spawn(types[i]);
			// Each target takes three drops: its achievement must be missing before every one of
			// them and set to 100 right after the third, while the score grows by the target's
			// points per drop.
			for (int hit = 0; hit < 3; hit++)
			{
				Assert.False(OpenFeintPlugin.achievements.ContainsKey(achievements[i]));
				Play.DropOn(target);
				expected += ((PooAble)target).points;
				Assert.Equal(expected, Score.current.score);
			}
			Assert.Equal(100f, OpenFeintPlugin.achievements[achievements[i]]);
		}
	}

	[Fact]
	public void Special_targets_fall_slide_pay_the_wedding_bonus_float_away_and_return_to_their_pool()
	{
		Play.NewGame();
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.6f);
		Play.StartRound();

		SpawnAble eagle = Play.Spawn(T.Eagle);
		Play.DropOn(eagle);
		Player.Wait(0.5f);
		Assert.Equal(((PooAble_Eagle)eagle).groundPos, eagle.transform.position.y, 3);

		SpawnAble mime = Play.Spawn(T.Mime);
		Play.DropOn(mime);
		float before = mime.transform.position.x;
		Player.Wait(0.1f);
		Assert.True(before - mime.transform.position.x > 0.15f);

		Spawnable_Wedding wedding = (Spawnable_Wedding)Play.Spawn(T.Wedding, 1.2f);
		int score = Score.current.score;
		foreach (PooAble_WeddingGuest guest in wedding.GetComponentsInChildren<PooAble_WeddingGuest>())
		{
			Play.DropOn(guest);
		}
		// Expects nine guests at 10 points each, plus pointsWhenAllDead once all are hit, with
		// three of them counted as bridesmaids.
		Assert.Equal(score + 9 * 10 + wedding.pointsWhenAllDead, Score.current.score);
		Assert.Equal(3, Score.current.countBridesmaids);
		Assert.Equal(100f, OpenFeintPlugin.achievements["1423932"]);

		Spawnable_Balloon balloon = (Spawnable_Balloon)Play.Spawn(T.BalloonBoy);
		score = Score.current.score;
		// Placing the bird on the string counts as a hit: within 0.1 s the points are paid, and
		// the balloon then rises.
		Bird.current.transform.position = balloon.balloonStringAlive.transform.position;
		Player.Wait(0.1f);
		Assert.Equal(score + balloon.points, Score.current.score);
		float balloonY = balloon.balloon.transform.position.y;
		Player.Wait(0.5f);
		Assert.True(balloon.balloon.transform.position.y > balloonY);

		SpawnAble old = Play.Spawn(T.Dog);
		// A dog left alone must return itself to the pool once timeTillSelfDestruct has passed; by
		// then the eagle hit earlier is back too.
		Player.Wait(old.timeTillSelfDestruct + 0.1f);
		Assert.Equal(SpawnAble.State.READYTOSPAWN, old.state);
		Assert.False(old.gameObject.active);
		Assert.Equal(SpawnAble.State.READYTOSPAWN, eagle.state);
	}

	[Fact]
	public void Lax_pickup_lights_the_button_and_a_held_release_sprays_large_drops()
	{
		Play.NewGame();
		Play.StartRound();
		SpawnAble pickup = Play.Spawn(T.LaxPickup);
		Bird.current.transform.position = pickup.transform.position;
		Player.Wait(0.1f);
		Assert.Equal(1f, TouchInput.current.laxButton.color.a);

		Player.Hold(1f, "LaxBtn");
		Assert.Equal(5, Play.ActivePoos());
		Assert.Equal(0.2f, TouchInput.current.laxButton.color.a, 3);

		Player.Wait(1f);
		// This time the pickup is moved to the bird; a 3.1 s hold, against the 1 s hold before, is
		// expected to leave the bird exploding.
		Play.Spawn(T.LaxPickup).transform.position = Bird.current.transform.position;
		Player.Wait(0.1f);
		Player.Hold(3.1f, "LaxBtn");
		Assert.Equal(Bird.State.EXPLODING, Bird.current.state);
	}

	[Fact]
	public void Hazards_warn_then_fall_or_sweep_and_the_score_screen_follows_a_death()
	{
		Play.NewGame();
		Play.StartRound();
		Spawnable_Anvil anvil = (Spawnable_Anvil)Play.Spawn(T.Anvil);
		Spawnable_AirPlanePiece piece = (Spawnable_AirPlanePiece)Play.Spawn(T.AirPlaneEngine);
		Spawnable_EagleFeet feet = (Spawnable_EagleFeet)Play.Spawn(T.EagleFeet);
		Assert.True(anvil.arrowGameObject.active && anvil.shadowGameObject.active && piece.arrowGameObject.active);
		Assert.True(anvil.rigidbody.isKinematic);
		// By 2.1 s the warnings are gone, the anvil falls under physics and the feet's animation
		// runs; one second later the anvil and engine piece have left the active state.
		Player.Wait(2.1f);
		Assert.False(anvil.arrowGameObject.active || feet.arrowGameObject.active);
		Assert.False(anvil.rigidbody.isKinematic);
		Assert.True(feet.animation.isPlaying);
		Player.Wait(1f);
		Assert.NotEqual(SpawnAble.State.ACTIVE, anvil.state);
		Assert.NotEqual(SpawnAble.State.ACTIVE, piece.state);
		Assert.False(anvil.shadowGameObject.active);

		Player.Hold(0.5f, "BottomBtn");
		Assert.Equal(Bird.State.EXPLODING, Bird.current.state);
		Player.Wait(2.4f);
		// The score screen must appear between 2.4 and 3.4 s after the death, behind a white flash
		// that is already fading.
		Assert.Equal(GameController.GameState.InGame, GameController.current.gameState);
		Player.Wait(1f);
		Assert.Equal(GameController.GameState.ScoreScreen, GameController.current.gameState);
		Assert.True(GameController.current.guiScore.active);
		Color flash = ScreenFlash.current.fadeObjectMaterial.color;
		Assert.True(flash.r == 1f && flash.g == 1f && flash.a < 1f);
	}

	[Fact]
	public void Touching_a_target_solid_object_balloon_holder_or_helicopter_kills_the_bird()
	{
		Play.NewGame();
		T[] types = { T.Dog, T.Rock1, T.BalloonBoy, T.HeliKid };
		string[] partTags = { null, null, "Balloon_Holder", "Helicopter" };
		for (int i = 0; i < types.Length; i++)
		{
			Play.StartRound();
			SpawnAble hazard = Play.Spawn(types[i]);
			// Dog and Rock1 are touched at their own position; the balloon boy and the helicopter
			// kid at the child box collider with the given tag. Array.Find gives null when no box
			// carries the tag, so such a scene stops the fact with an exception here.
			Transform part = partTags[i] == null ? hazard.transform : System.Array.Find(hazard.GetComponentsInChildren<BoxCollider>(), box => box.tag == partTags[i]).transform;
			Bird.current.transform.position = part.position;
			Player.Wait(0.1f);
			Assert.Equal(Bird.State.EXPLODING, Bird.current.state);
			// 3.5 s passes the score-screen window seen in the hazards fact, so btn_Menu is there
			// to tap; each round after that waits 1.5 s more.
			Player.Wait(3.5f);
			Player.Tap("btn_Menu");
			Player.Wait(1.5f);
		}
	}

	[Fact]
	public void Levels_alternate_by_their_time_with_a_level_up_banner_and_the_next_sky_colours()
	{
		Play.NewGame();
		Spawner spawner = Spawner.current;
		Play.StartRound(false);
		// The level-up banner must be off 1 s before the first long level's time and playing 0.6 s
		// later.
		Player.Wait(spawner.longLevels[0].levelTimeInSeconds - 1f);
		Assert.False(GameController.current.guiLevelUp.active);
		Player.Wait(0.6f);
		Assert.True(GameController.current.guiLevelUp.animation.isPlaying);
		// Counted from the previous check, the banner must have stopped after the transition time
		// plus the first short level's time minus 0.4 s, and must play again 0.5 s later.
		Player.Wait(spawner.levelTransitionTime + spawner.shortLevels[0].levelTimeInSeconds - 0.4f);
		Assert.False(GameController.current.guiLevelUp.animation.isPlaying);
		Player.Wait(0.5f);
		Assert.True(GameController.current.guiLevelUp.animation.isPlaying);
		float spawnTime = spawner.m_timeSinceStart;
		Player.Wait(1f);
		Assert.Equal(spawnTime, spawner.m_timeSinceStart);
		// After 5 s the background's top fill is expected near variation 2's sky colour, to one
		// decimal; leaving for the menu must restore variation 0, to three decimals.
		Color sky = spawner.colorSettingsVariations[2].colorOfSkyTop;
		Player.Wait(5f);
		Assert.Equal(sky.r, spawner.background.fillColor1.r, 1);

		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		Assert.Equal(spawner.colorSettingsVariations[0].colorOfSkyTop.r, spawner.background.fillColor1.r, 3);
	}

	[Fact]
	public void Score_screen_shows_padded_scores_and_counts_keeps_the_high_score_and_scrolls()
	{
		Play.NewGame();
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.6f);
		Play.StartRound();
		Play.DropOn(Play.Spawn(T.Dog));
		// Ten points from one dog; the score screen pads scores to eight digits and type counts to
		// three.
		Play.Die();
		Assert.Equal("00000010", Score.current.txtFinalScore.text);
		Assert.Equal("00000010", Score.current.txtHighScore.text);
		Assert.Equal("001", Score.current.txtCountDogs.text);
		Assert.Equal("000", Score.current.txtCountCakes.text);
		Assert.Equal(10, OpenFeintPlugin.scores["1076777"]);

		Transform list = Score.current.typeCounterTransform;
		float y = list.localPosition.y;
		// The type-count list scrolls up by itself, and a drag of -200 on btn_Scroll must move it
		// back down.
		Player.Wait(0.5f);
		Assert.True(list.localPosition.y > y);
		y = list.localPosition.y;
		Player.Drag("btn_Scroll", -200f);
		Player.Wait(0.3f);
		Assert.True(list.localPosition.y < y);

		Player.Tap("btn_Menu");
		Player.Wait(0.5f);
		Assert.Equal(GameController.GameState.StartScreen, GameController.current.gameState);
		Assert.Equal(1, EtceteraAndroid.reviewRequestCount);
		// The high score is expected to read back as 10 after the prefs are saved and
		// NewGame(true) runs.
		PlayerPrefs.Save();

		Play.NewGame(true);
		Assert.Equal(10, Score.current.highScore);
	}

	[Fact]
	public void Pause_stops_time_and_spawning_resume_goes_on_and_menu_returns_every_spawnable()
	{
		Play.NewGame();
		Play.StartRound(false);
		Player.Wait(2f);
		Player.Tap("btn_Pause");
		Assert.Equal(GameController.GameState.Paused, GameController.current.gameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		string frozen = Player.Snapshot();
		Player.Wait(3f);
		Assert.Equal(frozen, Player.Snapshot());

		Player.Tap("btn_Resume");
		Assert.Equal(GameController.GameState.InGame, GameController.current.gameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);

		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		Assert.Equal(GameController.GameState.StartScreen, GameController.current.gameState);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(SpawnAble)));
	}

	[Fact]
	public void Escape_asks_to_quit_no_returns_to_the_screen_before_and_yes_quits()
	{
		Play.NewGame();
		Player.Escape();
		Assert.Equal(GameController.GameState.QuitCheck, GameController.current.gameState);
		Assert.True(GameController.current.guiQuitCheck.active);
		Assert.False(GameController.current.guiStart.active);
		// No returns to the state shown before Escape, here the start screen, with its GUI back
		// on.
		Player.Tap("btn_QuitNo");
		Assert.Equal(GameController.GameState.StartScreen, GameController.current.gameState);
		Assert.True(GameController.current.guiStart.active);

		Player.Escape();
		Player.Tap("btn_QuitYes");
		Assert.True(EngineHost.quitRequested);
		Assert.True(File.Exists(EngineHost.PlayerPrefsFile));
	}

	[Fact]
	public void Tutorial_and_credits_hide_the_banner_and_menu_goes_back()
	{
		Play.NewGame();
		foreach (string button in new string[] { "btn_Tute", "btn_Credit" })
		{
			Player.Tap(button);
			Assert.False(MobclixAndroid.isBannerVisible);
			// Checks the GUI of whichever screen was reached: guiTute in the tutorial state,
			// otherwise guiCredits.
			Assert.True(GameController.current.gameState == GameController.GameState.TuteScreen ? GameController.current.guiTute.active : GameController.current.guiCredits.active);
			Player.Tap("btn_Menu");
			Assert.Equal(GameController.GameState.StartScreen, GameController.current.gameState);
			Assert.True(MobclixAndroid.isBannerVisible);
		}
	}

	[Fact]
	public void Sound_button_mutes_and_the_choice_is_kept_when_the_start_screen_shows_again()
	{
		Play.NewGame();
		Player.Tap("btn_Sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(GameController.current.soundOffSprite.active);
		Assert.False(GameController.current.soundOnSprite.active);
		Player.Tap("btn_Tute");
		Player.Tap("btn_Menu");
		Assert.False(GameController.current.isSoundOn);
		Assert.True(GameController.current.soundOffSprite.active);
		Player.Tap("btn_Sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(GameController.current.soundOnSprite.active);
	}

	[Fact]
	public void Achievements_button_shows_the_spinner_until_the_dashboard_signs_in_and_fetches_achievements()
	{
		int fetches = 0;
		// Counts the plugin's achievement fetches; the handler is removed right after the first
		// wait because the event is static and would otherwise keep counting in later facts.
		System.Action<System.Collections.Generic.List<OpenFeintAchievement>> fetched = list => fetches++;
		OpenFeintAndroidManager.OnGetAchievementsEvent += fetched;
		Play.NewGame();
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.15f);
		OpenFeintAndroidManager.OnGetAchievementsEvent -= fetched;
		// Within 0.15 s of the tap, exactly one fetch has happened while the spinner still shows
		// in place of the achievement window button.
		Assert.Equal(1, fetches);
		Assert.False(CU_Achievements.current.achievementWindowButton.active);
		Assert.True(CU_Achievements.current.connectingGraphic.gameObject.active);
		Player.Wait(0.15f);
		Assert.NotEqual(Quaternion.identity.z, CU_Achievements.current.connectingGraphic.rotation.z);
		Player.Wait(0.3f);
		// By 0.6 s after the tap the user is signed in and the window button has replaced the
		// spinner.
		Assert.NotNull(OpenFeintPlugin.user);
		Assert.True(CU_Achievements.current.achievementWindowButton.active);
		Assert.False(CU_Achievements.current.connectingGraphic.gameObject.active);

		Play.StartRound();
		Play.DropOn(Play.Spawn(T.Dog));
		Play.Die();
		Player.Tap("btn_Menu");
		Player.Wait(0.5f);
		using (LogCapture log = new LogCapture())
		{
			Player.Tap("btn_OpenFeint");
			Player.Wait(0.6f);
			Assert.Contains("leaderboard 1076777 best 10", log.Text);
		}
	}

	[Fact]
	public void Full_screen_ad_shows_instead_of_the_banner_after_more_than_eight_rounds()
	{
		Play.NewGame();
		// Starting from 8, the coming round takes the count past eight; the banner hides during
		// the round, and on return to the menu one full-screen ad shows, the count resets to 0 and
		// the banner stays hidden.
		GameController.current.playRoundsCount = 8;
		Play.StartRound();
		Assert.False(MobclixAndroid.isBannerVisible);
		Play.Die();
		Player.Tap("btn_Menu");
		Player.Wait(0.5f);
		Assert.Equal(1, MobclixAndroid.fullScreenAdsShown);
		Assert.Equal(0, GameController.current.playRoundsCount);
		Assert.False(MobclixAndroid.isBannerVisible);
	}

	[Fact]
	public void Music_fades_between_themes_and_the_flash_calls_back_at_full_colour()
	{
		Play.NewGame();
		Player.Wait(1f);
		Assert.Equal(1f, Sounds.current.mainTheme.volume);
		Player.Tap("btn_Start");
		Player.Wait(0.5f);
		// Half a second into the switch both themes are mid-fade; 0.6 s more ends it, with the
		// main theme stopped and the ambient one at full volume.
		Assert.InRange(Sounds.current.mainTheme.volume, 0.3f, 0.7f);
		Assert.InRange(Sounds.current.ambientTheme.volume, 0.3f, 0.7f);
		Player.Wait(0.6f);
		Assert.False(Sounds.current.mainTheme.isPlaying);
		Assert.Equal(1f, Sounds.current.ambientTheme.volume);

		// A theme asked on again while it still fades out fades back in.
		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		// 0.3 s after the menu the ambient theme is still fading out when Start asks for it again.
		Player.Wait(0.3f);
		Player.Tap("btn_Start");
		Player.Wait(1.5f);
		Assert.True(Sounds.current.ambientTheme.isPlaying);
		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		// 1.1 s on the start screen lets the main theme reach full volume; leaving the round after
		// 0.3 s then catches it mid-fade-out.
		Player.Wait(1.1f);
		Player.Tap("btn_Start");
		Player.Wait(0.3f);
		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		Player.Wait(1f);
		Assert.True(Sounds.current.mainTheme.isPlaying);
		Assert.Equal(1f, Sounds.current.mainTheme.volume);

		bool called = false;
		// With these arguments the overlay must show black before the callback, which must run
		// between 0.2 and 0.3 s, and must be fully transparent by 0.6 s.
		ScreenFlash.current.Flash(Color.black, 4f, () => called = true);
		Player.Wait(0.2f);
		Assert.False(called);
		Assert.Equal(0f, ScreenFlash.current.fadeObjectMaterial.color.r);
		Player.Wait(0.1f);
		Assert.True(called);
		Player.Wait(0.3f);
		Assert.Equal(0f, ScreenFlash.current.fadeObjectMaterial.color.a);
	}
}
