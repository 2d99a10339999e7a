/*
 * Tests that play the Gym minigame through the booted game and check its scores, stars, XP and
 * popups. Each test starts the game with Boot, narrows the gym game list to one game, and builds
 * the scene file's objects when the Gym scene loads. Play then runs frames, acting as the player
 * and as the animator controller. Results are read back from GymData, GameGlobalData, the save
 * record and the popups found in the scene. Every test ends with EngineHost.Stop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class GymTests
	{
		/// <summary>Enters the Gym with what its scene file holds (the manager; the circle controller with the four
		/// games, its counters, the star bar and the countdown) after drawing the bag down to one game.</summary>
		private static GymData EnterGym(GYMType game)
		{
			// Set before the scene loads, so the list holds only the game under test.
			TallenorRoot.GetInstance<GameGlobalData>().gymTypeList = new List<int> { (int)game };
			// Boot.Enter runs this callback on the first scene load only; later loads go to its
			// returned list, which is ignored here.
			Boot.Enter(TallenorSceneID.Gym, scene =>
			{
				GameObject manager = new GameObject("Gym");
				manager.AddComponent<GymSceneManager>();
				GameObject root = Boot.Child(manager, "GymGame");
				Boot.Child(root, "CombooPanel").AddComponent<Text>();
				Boot.Child(root, "PerfectPanel").AddComponent<Text>();
				GameObject progress = Boot.Child(root, "progressControl");
				Boot.Child(progress, "m_Progress").AddComponent<Image>();
				GameObject starParents = Boot.Child(progress, "m_StarParent");
				for (int i = 1; i <= 3; i++)
				{
					Boot.Child(starParents, "Star" + i);
				}
				progress.AddComponent<GymStarProgressControl>();
				GameObject countDown = Boot.Child(root, "countDown");
				// The view's three sprite slots stay null.
				countDown.SetActive(false);
				countDown.AddComponent<Image>();
				countDown.AddComponent<GymCountDownView>().countDownSprites = new Sprite[3];
				root.AddComponent<GymDanceButtonController>();
				root.AddComponent<GYMRopeGame>();
				root.AddComponent<GYMBikeGame>();
				root.AddComponent<GYMHulaGame>();
				root.AddComponent<GYMWeightGame>();
				Boot.AddCameras();
			});
			// Three frames let the scene load and its components wake before GymData is read.
			EngineHost.RunFrames(3);
			return TallenorRoot.GetInstance<GymData>();
		}

		/// <summary>Plays the training through as a player: closes the how-to-play tip, and taps each circle late
		/// in its time (perfect: its ring has closed in) when tap is set. Once the game is over, plays the gym animator
		/// controller's part: the bike's tire_up goes on to riding, and the dumbbells, with DumbbellEnd set and Auto back
		/// at 0, go to their end state.</summary>
		private static void Play(GymData gymData, bool tap)
		{
			// The loop runs 3.2 s plus the training length plus 8 s past now. For example, at
			// Time.time 10 with trainingLengthS 30, it runs until 51.2.
			float end = Time.time + 3.2f + gymData.gymFitnessSkillData.trainingLengthS + 8f;
			while (Time.time < end)
			{
				EngineHost.Frame();
				GymHowToPlayPopupView tip = Object.FindObjectOfType<GymHowToPlayPopupView>();
				// The close button is tapped on every tenth frame while the tip is up and skipTip
				// is unset.
				if (tip != null && !gymData.skipTip && Time.frameCount % 10 == 0)
				{
					Boot.Tap(tip.transform.Find("GymDescCloseButton").GetComponent<TallenorUINormalButton>());
				}
				Animator body = gymData.m_CharacterControl.gymAnimtion.animator;
				// This picks the state to wait for and the state to play next. DumbbellEnd true
				// with Auto 0 waits for dumbbell_begin_01 and plays gym_dumbbell_end. Any other
				// case waits for tire_up and plays riding. It acts only once the game is Over.
				bool dumbbellEnd = body.GetBool("DumbbellEnd") && body.GetInteger("Auto") == 0;
				if (gymData.gameState == GYMGameState.Over && body.GetCurrentAnimatorStateInfo(0).IsName(dumbbellEnd ? "dumbbell_begin_01" : "tire_up"))
				{
					body.Play(dumbbellEnd ? "gym_dumbbell_end" : "riding");
				}
				// With tap false, no circle is ever pressed, so every circle is missed.
				if (!tap)
				{
					continue;
				}
				foreach (DanceSceneButton button in Object.FindObjectsOfType<DanceSceneButton>())
				{
					// A circle is pressed once its progress reaches 0.8. Each frame, every circle
					// past that point is pressed.
					if (Boot.Get<float>(button, "m_Progress") >= 0.8f)
					{
						button.OnPointerDown(new PointerEventData(EventSystem.current));
					}
				}
			}
		}

		[Fact]
		public void PerfectTapsReachTheThreeStarScoreOfTheDesignDataAndGiveItsXP()
		{
			GameRecordStateModel record = Boot.Start();
			int xpBefore = record.CurSemesterPoint;
			GymData gymData = EnterGym(GYMType.Hula);
			Play(gymData, true);

			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.True(gymData.PerfectNum > 0);
			Assert.True(gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor3Stars);
			Assert.Equal(3, globalData.gymStars);
			Assert.NotNull(Object.FindObjectOfType<GameGymResultPopup>());
			// The expected XP is what the level design data gives for three stars.
			Assert.Equal(xpBefore + TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData.GetXPGained(3), record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Theory]
		[InlineData(GYMType.Bike)]
		[InlineData(GYMType.Weight)]
		public void BikeAndWeightGamesEndThroughTheirControllerStatesAndGiveTheirStars(GYMType game)
		{
			GameRecordStateModel record = Boot.Start();
			int xpBefore = record.CurSemesterPoint;
			GymData gymData = EnterGym(game);
			Play(gymData, true);

			Assert.True(gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor3Stars);
			Assert.Equal(3, TallenorRoot.GetInstance<GameGlobalData>().gymStars);
			Assert.NotNull(Object.FindObjectOfType<GameGymResultPopup>());
			Assert.Equal(xpBefore + TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData.GetXPGained(3), record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void ABikeGameEndedDuringItsCountdownSpawnsNoCircles()
		{
			Boot.Start();
			GymData gymData = EnterGym(GYMType.Bike);
			// Ends the game straight after entering, while the countdown still runs.
			Object.FindObjectOfType<GYMBikeGame>().TerminateGame();
			Play(gymData, false);

			Assert.False(gymData.isCanCreateGymBtn);
			// The controller's maxCount field is still 0, so no circles were set up.
			Assert.Equal(0, Boot.Get<int>(Object.FindObjectOfType<GymDanceButtonController>(), "maxCount"));
			EngineHost.Stop();
		}

		[Fact]
		public void MissingEveryCircleGivesTheTryAgainPopupWhichReplaysTheGame()
		{
			Boot.Start();
			GymData gymData = EnterGym(GYMType.Rope);
			Play(gymData, false);

			Assert.Equal(0, TallenorRoot.GetInstance<GameGlobalData>().gymStars);
			Assert.Equal(0f, gymData.goldScore);
			GameGymTryAgainPopup tryAgain = Object.FindObjectOfType<GameGymTryAgainPopup>();
			Assert.NotNull(tryAgain);
			Assert.Null(Object.FindObjectOfType<GameGymResultPopup>());

			Boot.Tap(tryAgain.transform.Find("tryagain_v").GetComponent<TallenorUINormalButton>());
			// 1.5 s lets the replay get back to its Start state.
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(GYMGameState.Start, gymData.gameState);
			Assert.Equal(TallenorSceneID.Gym, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void AfterTheFirstVisitTheCoachSendsThePlayerToTheClinic()
		{
			GameRecordStateModel record = Boot.Start();
			int stars = record.currentStar;
			int level = record.fitnessLevel;
			// The expected progress is the old progress plus the three-star gain. For example, 0.6
			// plus 0.7 gives 1.3: the level rises by one and 0.3 remains.
			float progress = record.fitnessProgress + TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData.GetProgressGained(3, level);
			GymData gymData = EnterGym(GYMType.Hula);
			Play(gymData, true);
			Boot.Tap(Object.FindObjectOfType<GameGymResultPopup>().transform.Find("m_VBtnObj").GetComponent<TallenorUINormalButton>());
			// Runs frames on without tapping, so the result popup's close can play out.
			Play(gymData, false);

			Assert.Equal(stars + 1, record.currentStar);
			Assert.Equal(level + Mathf.FloorToInt(progress), record.fitnessLevel);
			Assert.Equal(progress % 1f, record.fitnessProgress, 3);
			Assert.Null(Object.FindObjectOfType<GameFinishedStarView>());
			Assert.True(record.HasKey("isNotFirstGym"));
			// Press taps the DialogButton on screen, or a new one of that name if none is found.
			Boot.Press("DialogButton");
			EngineHost.RunFrames(3);
			Assert.Equal(TallenorSceneID.Clinic, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}
	}
}
