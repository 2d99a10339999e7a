using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class StudioTests
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		private static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, Private | BindingFlags.Public).SetValue(target, value);
		}

		private static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, Private | BindingFlags.Public).GetValue(target);
		}

		private static Transform[] Children(string name, int count)
		{
			Transform[] result = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				result[i] = new GameObject(name + i).transform;
			}
			return result;
		}

		/// <summary>Enters the ballet studio with what its scene holds: the HUD with its star bar and
		/// the four move icons, and the manager.</summary>
		private static GameDanceStudioSceneManage EnterStudio()
		{
			GameDanceStudioSceneManage manager = null;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "DanceStudioBallet")
				{
					return;
				}
				GameObject root = new GameObject("DanceStudio");
				GameObject hud = new GameObject("HUD");
				hud.transform.SetParent(root.transform, false);
				GameDanceStudioUIControl ui = hud.AddComponent<GameDanceStudioUIControl>();
				Set(ui, "m_StarTrans", Children("Star", 3));
				Set(ui, "m_Star", new[] { new GameObject("s0"), new GameObject("s1"), new GameObject("s2") });
				List<GameDanceStudioSkillIconButton> icons = new List<GameDanceStudioSkillIconButton>();
				foreach (SkillIcon icon in new[] { SkillIcon.SkillIcon_Body, SkillIcon.SkillIcon_Hand, SkillIcon.SkillIcon_Head, SkillIcon.SkillIcon_Foot })
				{
					GameObject iconObject = new GameObject(icon.ToString());
					iconObject.transform.SetParent(hud.transform, false);
					GameDanceStudioSkillIconButton button = iconObject.AddComponent<GameDanceStudioSkillIconButton>();
					button.m_SkillIcon = icon;
					Get<GameObject>(button, "m_V").AddComponent<UnityEngine.UI.Image>();
					Get<GameObject>(button, "m_X").AddComponent<UnityEngine.UI.Image>();
					icons.Add(button);
				}
				Set(ui, "m_SkillIconButtons", icons.ToArray());
				manager = root.AddComponent<GameDanceStudioSceneManage>();
				GameObject uiCamera = new GameObject("UICamera");
				uiCamera.AddComponent<Camera>();
				new GameObject("statesIcon").transform.SetParent(uiCamera.transform, false);
				new GameObject("DialogCanvas Camera").AddComponent<Camera>();
			};
			TallenorMainController.EnterScene(TallenorSceneID.DanceStudioBallet);
			EngineHost.RunFrames(2);
			return manager;
		}

		private static void Tap(SkillIcon icon)
		{
			GameDanceStudioSkillIconButton button = System.Array.Find(Object.FindObjectsOfType<GameDanceStudioSkillIconButton>(), b => b.m_SkillIcon == icon);
			PointerEventData data = new PointerEventData(EventSystem.current);
			button.OnPointerDown(data);
			button.OnPointerUp(data);
			button.OnPointerClick(data);
		}

		/// <summary>Waits for the player's turn, then taps the sequence the teacher showed (wrong
		/// taps the icon after the last move instead of it).</summary>
		private static void PlayRound(GameDanceStudioSceneManage manager, bool wrongLast)
		{
			GameDanceStudioData data = TallenorRoot.GetInstance<GameDanceStudioData>();
			for (int i = 0; i < 600 && !data.SkillIconCanTouch; i++)
			{
				EngineHost.Frame();
			}
			Assert.True(data.SkillIconCanTouch);
			List<GameStudioAnimationData> shown = new List<GameStudioAnimationData>(Get<List<GameStudioAnimationData>>(manager, "m_CurDifficultAnimations"));
			for (int i = 0; i < shown.Count; i++)
			{
				SkillIcon icon = shown[i].m_Skill;
				if (wrongLast && i == shown.Count - 1)
				{
					icon = icon == SkillIcon.SkillIcon_Body ? SkillIcon.SkillIcon_Hand : SkillIcon.SkillIcon_Body;
				}
				Tap(icon);
				EngineHost.RunFrames(2);
			}
			for (int i = 0; i < 600 && data.SkillIconCanTouch; i++)
			{
				EngineHost.Frame();
			}
		}

		private static T WaitFor<T>() where T : Object
		{
			for (int i = 0; i < 600 && Object.FindObjectOfType<T>() == null; i++)
			{
				EngineHost.Frame();
			}
			return Object.FindObjectOfType<T>();
		}

		/// <summary>What the popup's prefab holds: each empty list filled with five parts (a glow
		/// below each), the progress bar's control.</summary>
		private static void FillAsThePrefab(GameFinishedStarView view)
		{
			foreach (FieldInfo field in typeof(GameFinishedStarView).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!field.FieldType.IsArray || ((System.Array)field.GetValue(view)).Length > 0)
				{
					continue;
				}
				System.Type element = field.FieldType.GetElementType();
				System.Array parts = System.Array.CreateInstance(element, 5);
				for (int i = 0; i < 5; i++)
				{
					GameObject part = new GameObject(field.Name + i);
					part.transform.SetParent(view.transform, false);
					new GameObject("GiftLighting").transform.SetParent(part.transform, false);
					Component component = part.AddComponent(element == typeof(GameObject) ? typeof(UnityEngine.UI.Image) : element);
					parts.SetValue(element == typeof(GameObject) ? (object)part : component, i);
				}
				field.SetValue(view, parts);
			}
			new GameObject("GiftLighting").transform.SetParent(view.flyStarUI.transform, false);
			view.progressBarUI.AddComponent<ProgressBarControl>();
		}

		[Fact]
		public void AFinishedLessonPaysItsXPAStarOnTheMeterAndTheStylesSkillProgress()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			GameLevelGLDData levels = TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData;
			record.FlowStep = 5;
			int xp = record.CurSemesterPoint;
			int stars = record.currentStar;
			int level = record.danceBalletLevel;
			float progress = record.danceBalletProgress + levels.GetProgressGained(3, level);
			GameDanceStudioSceneManage manager = EnterStudio();
			while (!Get<bool>(manager, "m_Finished"))
			{
				PlayRound(manager, false);
			}

			GameDanceStudioResultPopup result = WaitFor<GameDanceStudioResultPopup>();
			Set(result, "m_Stars", new[] { new GameObject("star1"), new GameObject("star2"), new GameObject("star3") });
			foreach (GameObject star in Get<GameObject[]>(result, "m_Stars"))
			{
				star.AddComponent<ParticleSystem>();
			}
			EngineHost.RunSeconds(4f);
			Assert.Equal(xp + levels.GetXPGained(3), record.CurSemesterPoint);

			TallenorUINormalButton close = new GameObject("Close").AddComponent<TallenorUINormalButton>();
			Set(close, "m_UseButtonID", true);
			Set(close, "m_ButtonID", TallenorUIButtonID.Popup_Close);
			close.OnPointerClick(new PointerEventData(EventSystem.current));
			FillAsThePrefab(WaitFor<GameFinishedStarView>());
			EngineHost.RunSeconds(6f);

			Assert.Equal(stars + 1, record.currentStar);
			Assert.Equal(level + Mathf.FloorToInt(progress), record.danceBalletLevel);
			Assert.Equal(progress % 1f, record.danceBalletProgress, 3);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void RepeatingTheTeacherForEnoughRoundsGivesTheLevelsThreeStarsAndSavesTheBestRound()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();
			GameSkillLevelData level = gld.m_LevelGLDData.GetSkillLevelData(record.danceBalletLevel);
			GameDanceStudioSceneManage manager = EnterStudio();
			GameDanceStudioData data = TallenorRoot.GetInstance<GameDanceStudioData>();

			int rounds = 0;
			while (!Get<bool>(manager, "m_Finished"))
			{
				PlayRound(manager, false);
				rounds++;
				Assert.True(rounds <= level.star3);
			}

			Assert.Equal(level.star3, level.startingSequenceLength - 1 + rounds);
			Assert.Equal(3, data.m_CurStarCount);
			Assert.Equal(level.star3, record.DanceStudioBest);
			EngineHost.RunSeconds(1.5f);
			Assert.NotNull(Object.FindObjectOfType<GameDanceStudioResultPopup>());
			Assert.Equal(3, TallenorRoot.GetInstance<GameGlobalData>().curGetStarCount);
			EngineHost.Stop();
		}

		[Fact]
		public void AWrongTapEndsTheLessonAndZeroStarsOffersATryAgainThatStartsItOver()
		{
			Boot.Start();
			// Past the first-time flow the hand guide no longer holds the other icons back.
			TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep = 5;
			GameDanceStudioSceneManage manager = EnterStudio();
			GameDanceStudioData data = TallenorRoot.GetInstance<GameDanceStudioData>();

			PlayRound(manager, true);

			Assert.True(Get<bool>(manager, "m_Finished"));
			Assert.Equal(0, data.m_CurStarCount);
			EngineHost.RunSeconds(2f);
			Assert.NotNull(Object.FindObjectOfType<GameDanceStudioTryAgainPopup>());
			Assert.Null(Object.FindObjectOfType<GameDanceStudioResultPopup>());

			new GameObject("tryagain_v").AddComponent<TallenorUINormalButton>().OnPointerClick(new PointerEventData(EventSystem.current));
			EngineHost.RunSeconds(1f);
			Assert.Null(Object.FindObjectOfType<GameDanceStudioTryAgainPopup>());
			Assert.False(Get<bool>(manager, "m_Finished"));
			PlayRound(manager, false);
			Assert.Equal(2, data.m_CurStep);
			EngineHost.Stop();
		}
	}
}
