/*
 * The rules, branches and error paths the jobs rest on, related cases grouped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.velbenex.openfeint;
using T = Spawner.spawnObjectTypes;
using C = SpawnAble.CounterType;

/// <summary>
/// xUnit calls Dispose after each test, so every test here also fails if the engine logged any
/// script exception while it ran.
/// </summary>
public class RuleTests : System.IDisposable
{
	/// <summary>
	/// No script threw on the way (the engine logs a script's exception and goes on, as Unity does).
	/// </summary>
	public void Dispose()
	{
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>
	/// Holds the touches for a_frames frames, one at a time, and counts the drops that start.
	/// </summary>
	private static int CountDrops(int a_frames, params Touch[] a_touches)
	{
		// Poo objects seen in the previous frame; a Poo counts as a new drop only in the first
		// frame it appears, so one drop falling across frames counts once (frames seeing {A}, {A},
		// {A,B} give 2).
		HashSet<Object> falling = new HashSet<Object>();
		int drops = 0;
		for (int i = 0; i < a_frames; i++)
		{
			Player.Frames(1, a_touches);
			HashSet<Object> now = new HashSet<Object>(Object.FindObjectsOfType(typeof(Poo)));
			foreach (Object poo in now)
			{
				drops += falling.Contains(poo) ? 0 : 1;
			}
			falling = now;
			// After the first frame the touches turn Stationary, so Began is given once and then
			// the finger rests on the button.
			for (int t = 0; t < a_touches.Length; t++)
			{
				a_touches[t].phase = TouchPhase.Stationary;
			}
		}
		return drops;
	}

	private static Touch On(string a_tag, TouchPhase a_phase)
	{
		return new Touch { position = Player.ScreenPoint(Player.FindButton(a_tag)), phase = a_phase };
	}

	[Fact]
	public void Drops_come_at_most_every_half_second_and_a_release_on_the_button_cancels_a_waiting_one()
	{
		Play.NewGame();
		Play.StartRound();
		Bird.current.transform.position = new Vector3(-1f, Bird.current.maxYPosition, 0f);
		// A button held down for 72 frames must start exactly three drops.
		Assert.Equal(3, CountDrops(72, On("DropBtn", TouchPhase.Began)));

		Player.Wait(1f);
		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		Player.Wait(1.5f);
		Player.Tap("btn_Start");
		// A press at the start of a new round gives no drop in its first two frames.
		Assert.Equal(0, CountDrops(2, On("DropBtn", TouchPhase.Began)));
		// Releasing on the button cancels the waiting drop, so none comes in the next 36 frames.
		Player.Frames(1, On("DropBtn", TouchPhase.Ended));
		Assert.Equal(0, CountDrops(36));

		Player.Wait(0.6f);
		Player.Tap("btn_Pause");
		Player.Tap("btn_Menu");
		Player.Wait(1.5f);
		Player.Tap("btn_Start");
		Assert.Equal(0, CountDrops(2, On("DropBtn", TouchPhase.Began)));
		// A release 100 pixels above the button is not on it, so the waiting drop still comes.
		Touch away = On("DropBtn", TouchPhase.Ended);
		away.position.y += 100f;
		Player.Frames(1, away);
		Assert.Equal(1, CountDrops(36));
	}

	[Fact]
	public void A_lax_spray_has_three_to_ten_drops_by_hold_time_and_ten_grants_the_achievement()
	{
		Play.NewGame();
		// Signing in first lets the achievement be recorded in the plugin.
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.6f);
		Play.StartRound();
		// The shortest hold gives the three-drop minimum and the longest the ten-drop maximum; the
		// achievement must stay absent until the ten-drop spray.
		float[] holds = { 0.2f, 2.9f };
		int[] drops = { 3, 10 };
		for (int i = 0; i < holds.Length; i++)
		{
			Assert.False(OpenFeintPlugin.achievements.ContainsKey("1423952"));
			Bird.current.transform.position = Play.Spawn(T.LaxPickup, Bird.current.transform.position.x).transform.position;
			Player.Wait(0.1f);
			Player.Hold(holds[i], "LaxBtn");
			Assert.Equal(drops[i], Play.ActivePoos());
			Assert.Equal(Bird.State.ALIVE, Bird.current.state);
			Player.Wait(1.5f);
		}
		Assert.True(OpenFeintPlugin.achievements.ContainsKey("1423952"));
	}

	[Fact]
	public void Scores_are_padded_to_eight_digits_and_counts_to_three()
	{
		Play.NewGame();
		Play.StartRound();
		Score score = Score.current;
		// A very large per-second speed lets the shown score catch up within 0.1 seconds.
		score.scoreIncreasePerSecondSpeed = 1000000;
		score.AddScore(12345, C.Dogs);
		Player.Wait(0.1f);
		Assert.Equal("00012345", score.ingameTextMesh.text);
		for (int i = 0; i < 99; i++)
		{
			score.AddScore(1, C.Cakes);
		}
		for (int i = 0; i < 7; i++)
		{
			score.AddScore(1, C.Yogis);
		}
		Play.Die();
		// 12345 plus 99 and 7 single points is 12451; each AddScore adds one to its counter
		// whatever the points, so dogs show 001.
		Assert.Equal("00012451", score.txtFinalScore.text);
		Assert.Equal("099", score.txtCountCakes.text);
		Assert.Equal("007", score.txtCountYogis.text);
		Assert.Equal("001", score.txtCountDogs.text);
		Assert.Equal("000", score.txtCountWells.text);
	}

	[Fact]
	public void One_of_each_is_granted_only_when_every_count_has_one_and_only_when_signed_in()
	{
		Play.NewGame();
		Play.StartRound();
		// One point of every counter type while not signed in must record no achievement and no
		// score.
		foreach (C type in System.Enum.GetValues(typeof(C)))
		{
			Score.current.AddScore(1, type);
		}
		Play.Die();
		Assert.Empty(OpenFeintPlugin.achievements);
		Assert.Empty(OpenFeintPlugin.scores);

		Player.Tap("btn_Menu");
		Player.Wait(1.5f);
		Player.Tap("btn_OpenFeint");
		Player.Wait(0.6f);
		// Skipping Yogis must withhold achievement 1423972; skipping only Ignore must grant it, so
		// the Ignore counter is not needed for it.
		foreach (C skipped in new C[] { C.Yogis, C.Ignore })
		{
			Play.StartRound();
			foreach (C type in System.Enum.GetValues(typeof(C)))
			{
				if (type != skipped)
				{
					Score.current.AddScore(100, type);
				}
			}
			Play.Die();
			Assert.Equal(skipped == C.Ignore, OpenFeintPlugin.achievements.ContainsKey("1423972"));
			Player.Tap("btn_Menu");
			Player.Wait(1.5f);
		}
		Assert.Equal(2700, OpenFeintPlugin.scores["1076777"]);
	}

	[Fact]
	public void Level_probabilities_fill_all_hundred_slots_with_the_level_types()
	{
		LevelSettings level = new LevelSettings();
		level.objectsInThisLevel = new spawnObjectSettings[]
		{
			new spawnObjectSettings { objectType = T.Dog, probabilityOfSpawn = 1 },
			new spawnObjectSettings { objectType = T.Cake, probabilityOfSpawn = 1 },
			new spawnObjectSettings { objectType = T.Yoga, probabilityOfSpawn = 1 }
		};
		level.PopulateProbabilities();
		Assert.Equal(100, level.probabilityRange.Length);
		Assert.All(level.probabilityRange, type => Assert.Contains(type, new T[] { T.Dog, T.Cake, T.Yoga }));
		// Three equal weights split the 100 slots 33 or 34 each; weights 2:1:1 at 432 give the dog
		// 50 or 51.
		Assert.InRange(System.Array.FindAll(level.probabilityRange, type => type == T.Dog).Length, 33, 34);

		level.objectsInThisLevel[0].probabilityOfSpawn = 2;
		level.PopulateProbabilities();
		Assert.InRange(System.Array.FindAll(level.probabilityRange, type => type == T.Dog).Length, 50, 51);
		Assert.DoesNotContain(T.AirPlaneEngine, level.probabilityRange);
	}

	[Fact]
	public void Quit_check_returns_to_the_time_scale_of_the_screen_before()
	{
		Play.NewGame();
		Play.StartRound();
		// Escape in a round opens the quit check with time stopped, and No returns to the round at
		// time scale 1.
		Player.Escape();
		Assert.Equal(0f, Time.timeScale);
		Player.Tap("btn_QuitNo");
		Assert.Equal(GameController.GameState.InGame, GameController.current.gameState);
		Assert.Equal(1f, Time.timeScale);

		Player.Tap("btn_Pause");
		// From pause, No must return to Paused with time still stopped and the pause screen shown.
		Player.Escape();
		Assert.Equal(GameController.GameState.QuitCheck, GameController.current.gameState);
		Player.Tap("btn_QuitNo");
		Assert.Equal(GameController.GameState.Paused, GameController.current.gameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameController.current.guiPause.active);
	}

	[Fact]
	public void The_achievements_spinner_gives_up_after_ten_seconds_without_an_answer()
	{
		Play.NewGame();
		CU_Achievements.current.achievementWindowButton.SetActiveRecursively(false);
		CU_Achievements.current.connectingGraphic.gameObject.active = true;
		// At 9.9 seconds the spinner is still shown; by 10.1 it is hidden and the window button is
		// back.
		Player.Wait(9.9f);
		Assert.True(CU_Achievements.current.connectingGraphic.gameObject.active);
		Player.Wait(0.2f);
		Assert.False(CU_Achievements.current.connectingGraphic.gameObject.active);
		Assert.True(CU_Achievements.current.achievementWindowButton.active);
	}

	[Fact]
	public void With_ads_disabled_no_ad_is_requested_shown_or_unhidden()
	{
		using (LogCapture log = new LogCapture())
		{
			Play.Build();
			((CU_Ads)Object.FindObjectsOfType(typeof(CU_Ads))[0]).isAdsEnabled = false;
			Player.Wait(1.1f);
			Assert.True(Bird.current.animation.IsPlaying("Spawn_NoAd"));
			Assert.False(MobclixAndroid.isBannerVisible);
			GameController.current.playRoundsCount = 8;
			Player.Wait(1f);
			Play.StartRound();
			Play.Die();
			Player.Tap("btn_Menu");
			Player.Wait(0.5f);
			Assert.False(MobclixAndroid.isBannerVisible);
			Assert.Equal(0, MobclixAndroid.fullScreenAdsShown);
			Assert.DoesNotContain("full-screen ad ready", log.Text);
			Assert.DoesNotContain("banner shown", log.Text);
		}
	}

	[Fact]
	public void The_count_list_scrolls_between_its_start_and_end()
	{
		Play.NewGame();
		Play.StartRound();
		Play.Die();
		Score score = Score.current;
		Player.Wait(score.timeForFullScroll + 0.1f);
		// After the full scroll time the count list rests at its end.
		Assert.Equal(score.counterScrollEnd, score.typeCounterTransform.localPosition.y);
		for (int i = 0; i < 20; i++)
		{
			// Twenty drags of -200 must stop at the list's start.
			Player.Drag("btn_Scroll", -200f);
		}
		Player.Wait(1f);
		Assert.Equal(score.counterScrollStart, score.typeCounterTransform.localPosition.y);
	}
}
