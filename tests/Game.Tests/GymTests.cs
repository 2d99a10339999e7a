using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class GymTests
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>Fills the empty object arrays of a popup as its prefab would: five parts each (with an image
		/// and text where a part needs them).</summary>
		private static void FillArrays(Component popup)
		{
			foreach (FieldInfo field in popup.GetType().GetFields(Private | BindingFlags.Public))
			{
				System.Type part = field.FieldType.GetElementType();
				if (part == null || ((System.Array)field.GetValue(popup)).Length > 0 || !(part == typeof(GameObject) || typeof(Component).IsAssignableFrom(part)))
				{
					continue;
				}
				System.Array parts = System.Array.CreateInstance(part, 5);
				for (int i = 0; i < 5; i++)
				{
					GameObject child = Child(popup.gameObject, field.Name + i);
					child.AddComponent<Image>();
					child.AddComponent<ParticleSystem>();
					parts.SetValue(part == typeof(GameObject) ? (object)child : (child.GetComponent(part) ?? child.AddComponent(part)), i);
				}
				field.SetValue(popup, parts);
			}
		}

		private static void Tap(TallenorUINormalButton button)
		{
			button.OnPointerClick(new PointerEventData(EventSystem.current));
		}

		/// <summary>Enters the Gym with what its scene file holds (the manager; the circle controller with the four
		/// games, its counters, the star bar and the countdown) after drawing the bag down to one game.</summary>
		private static GymData EnterGym(GYMType game)
		{
			TallenorRoot.GetInstance<GameGlobalData>().gymTypeList = new List<int> { (int)game };
			System.Action<Scene, LoadSceneMode> place = null;
			place = (scene, mode) =>
			{
				SceneManager.sceneLoaded -= place;
				GameObject manager = new GameObject("Gym");
				manager.AddComponent<GymSceneManager>();
				GameObject root = Child(manager, "GymGame");
				Child(root, "CombooPanel").AddComponent<Text>();
				Child(root, "PerfectPanel").AddComponent<Text>();
				GameObject progress = Child(root, "progressControl");
				Child(progress, "m_Progress").AddComponent<Image>();
				GameObject starParents = Child(progress, "m_StarParent");
				for (int i = 1; i <= 3; i++)
				{
					Child(starParents, "Star" + i);
				}
				progress.AddComponent<GymStarProgressControl>();
				GameObject countDown = Child(root, "countDown");
				countDown.SetActive(false);
				countDown.AddComponent<Image>();
				countDown.AddComponent<GymCountDownView>().countDownSprites = new Sprite[3];
				root.AddComponent<GymDanceButtonController>();
				root.AddComponent<GYMRopeGame>();
				root.AddComponent<GYMBikeGame>();
				root.AddComponent<GYMHulaGame>();
				root.AddComponent<GYMWeightGame>();
				Child(new GameObject("UICamera"), "statesIcon").transform.parent.gameObject.AddComponent<Camera>();
				new GameObject("DialogCanvas Camera").AddComponent<Camera>();
			};
			SceneManager.sceneLoaded += place;
			TallenorMainController.EnterScene(TallenorSceneID.Gym);
			EngineHost.RunFrames(3);
			return TallenorRoot.GetInstance<GymData>();
		}

		/// <summary>Plays the training through as a player: closes the how-to-play tip, and taps each circle late
		/// in its time (perfect: its ring has closed in) when tap is set; the finished-star popup gets the parts its
		/// prefab holds.</summary>
		private static void Play(GymData gymData, bool tap)
		{
			float end = Time.time + 3.2f + gymData.gymFitnessSkillData.trainingLengthS + 8f;
			while (Time.time < end)
			{
				EngineHost.Frame();
				GymHowToPlayPopupView tip = Object.FindObjectOfType<GymHowToPlayPopupView>();
				if (tip != null && !gymData.skipTip && Time.frameCount % 10 == 0)
				{
					Tap(tip.transform.Find("GymDescCloseButton").GetComponent<TallenorUINormalButton>());
				}
				GameFinishedStarView finishedStars = Object.FindObjectOfType<GameFinishedStarView>();
				if (finishedStars != null && finishedStars.transform.Find("flyIconUIs0") == null)
				{
					FillArrays(finishedStars);
					finishedStars.progressBarUI.AddComponent<ProgressBarControl>();
					Child(finishedStars.flyStarUI, "GiftLighting");
					System.Array.ForEach(finishedStars.flyIconUIs, icon => Child(icon, "GiftLighting"));
				}
				if (!tap)
				{
					continue;
				}
				foreach (DanceSceneButton button in Object.FindObjectsOfType<DanceSceneButton>())
				{
					if ((float)typeof(DanceSceneButton).GetField("m_Progress", Private).GetValue(button) >= 0.8f)
					{
						button.OnPointerDown(new PointerEventData(EventSystem.current));
					}
				}
			}
		}

		[Fact]
		public void PerfectTapsReachTheThreeStarScoreOfTheDesignDataAndGiveItsXP()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			int xpBefore = record.CurSemesterPoint;
			GymData gymData = EnterGym(GYMType.Hula);
			Play(gymData, true);

			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.True(gymData.PerfectNum > 0);
			Assert.True(gymData.goldScore >= gymData.gymFitnessSkillData.requiredScoreFor3Stars);
			Assert.Equal(3, globalData.gymStars);
			Assert.NotNull(Object.FindObjectOfType<GameGymResultPopup>());
			Assert.Equal(xpBefore + TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData.GetXPGained(3), record.CurSemesterPoint);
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

			Tap(tryAgain.transform.Find("tryagain_v").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(GYMGameState.Start, gymData.gameState);
			Assert.Equal(TallenorSceneID.Gym, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void AfterTheFirstVisitTheCoachSendsThePlayerToTheClinic()
		{
			Boot.Start();
			GymData gymData = EnterGym(GYMType.Hula);
			Play(gymData, true);
			Tap(Object.FindObjectOfType<GameGymResultPopup>().transform.Find("m_VBtnObj").GetComponent<TallenorUINormalButton>());
			Play(gymData, false);

			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			Assert.True(record.fitnessLevel > 1 || record.fitnessProgress > 0f);
			Assert.True(record.HasKey("isNotFirstGym"));
			Tap(new GameObject("DialogButton").AddComponent<TallenorUINormalButton>());
			EngineHost.RunFrames(3);
			Assert.Equal(TallenorSceneID.Clinic, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}
	}
}
