/*
 * Plays the ballet dance studio, where the teacher shows a sequence of moves and the player taps
 * the matching icons. It checks the stars, XP, level progress and the try-again path. EnterStudio
 * builds the HUD, the star bar and the four skill icons. PlayRound waits until the icons can be
 * touched, taps the shown sequence and waits until touch is off again, and WaitFor polls for a
 * popup. Every wait stops after 600 frames, so a scene that never reaches the awaited state fails
 * an assert instead of hanging.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class StudioTests
	{
		private static Transform[] Children(string name, int count)
		{
			// Makes count loose objects named name0, name1 and so on, and returns their
			// transforms.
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
			Boot.Enter(TallenorSceneID.DanceStudioBallet, scene =>
			{
				GameObject root = new GameObject("DanceStudio");
				GameObject hud = Boot.Child(root, "HUD");
				GameDanceStudioUIControl ui = hud.AddComponent<GameDanceStudioUIControl>();
				Boot.Set(ui, "m_StarTrans", Children("Star", 3));
				Boot.Set(ui, "m_Star", new[] { new GameObject("s0"), new GameObject("s1"), new GameObject("s2") });
				List<GameDanceStudioSkillIconButton> icons = new List<GameDanceStudioSkillIconButton>();
				foreach (SkillIcon icon in new[] { SkillIcon.SkillIcon_Body, SkillIcon.SkillIcon_Hand, SkillIcon.SkillIcon_Head, SkillIcon.SkillIcon_Foot })
				{
					GameDanceStudioSkillIconButton button = Boot.Child(hud, icon.ToString()).AddComponent<GameDanceStudioSkillIconButton>();
					button.m_SkillIcon = icon;
					Boot.Get<GameObject>(button, "m_V").AddComponent<UnityEngine.UI.Image>();
					Boot.Get<GameObject>(button, "m_X").AddComponent<UnityEngine.UI.Image>();
					icons.Add(button);
				}
				Boot.Set(ui, "m_SkillIconButtons", icons.ToArray());
				manager = root.AddComponent<GameDanceStudioSceneManage>();
				Boot.AddCameras();
			});
			EngineHost.RunFrames(2);
			return manager;
		}

		private static void Tap(SkillIcon icon)
		{
			Boot.Tap(System.Array.Find(Object.FindObjectsOfType<GameDanceStudioSkillIconButton>(), b => b.m_SkillIcon == icon));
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
			// Copies the manager's current sequence before tapping, so the taps follow the list as
			// it stood when the turn began.
			List<GameStudioAnimationData> shown = new List<GameStudioAnimationData>(Boot.Get<List<GameStudioAnimationData>>(manager, "m_CurDifficultAnimations"));
			for (int i = 0; i < shown.Count; i++)
			{
				SkillIcon icon = shown[i].m_Skill;
				if (wrongLast && i == shown.Count - 1)
				{
					// The wrong tap turns Body into Hand and any other move into Body, so it
					// always differs from the right move.
					icon = icon == SkillIcon.SkillIcon_Body ? SkillIcon.SkillIcon_Hand : SkillIcon.SkillIcon_Body;
				}
				Tap(icon);
				EngineHost.RunFrames(2);
			}
			// Waits for touch to go off again, which ends the round.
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

		[Fact]
		public void AFinishedLessonPaysItsXPAStarOnTheMeterAndTheStylesSkillProgress()
		{
			GameRecordStateModel record = Boot.Start();
			GameLevelGLDData levels = TallenorRoot.GetInstance<GameGLDData>().m_LevelGLDData;
			record.FlowStep = 5;
			int xp = record.CurSemesterPoint;
			int stars = record.currentStar;
			int level = record.danceBalletLevel;
			// The expected progress adds the gain that GetProgressGained gives for 3 at the
			// current level. For example, 0.8 + 0.5 = 1.3 means one level up with 0.3 left over.
			float progress = record.danceBalletProgress + levels.GetProgressGained(3, level);
			GameDanceStudioSceneManage manager = EnterStudio();
			// Plays correct rounds until the manager reports that it has finished.
			while (!Boot.Get<bool>(manager, "m_Finished"))
			{
				PlayRound(manager, false);
			}

			Assert.NotNull(WaitFor<GameDanceStudioResultPopup>());
			EngineHost.RunSeconds(4f);
			Assert.Equal(xp + levels.GetXPGained(3), record.CurSemesterPoint);

			// Closing the result brings up the star view. After that, the star count has risen by
			// one and the scene is back on Map.
			Boot.Tap(Boot.IdButton(TallenorUIButtonID.Popup_Close));
			Assert.NotNull(WaitFor<GameFinishedStarView>());
			EngineHost.RunSeconds(6f);

			Assert.Equal(stars + 1, record.currentStar);
			Assert.Equal(level + Mathf.FloorToInt(progress), record.danceBalletLevel);
			// For example, a progress of 1.3 leaves 0.3 here, compared to 3 decimal places.
			Assert.Equal(progress % 1f, record.danceBalletProgress, 3);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void RepeatingTheTeacherForEnoughRoundsGivesTheLevelsThreeStarsAndSavesTheBestRound()
		{
			GameRecordStateModel record = Boot.Start();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();
			GameSkillLevelData level = gld.m_LevelGLDData.GetSkillLevelData(record.danceBalletLevel);
			GameDanceStudioSceneManage manager = EnterStudio();
			GameDanceStudioData data = TallenorRoot.GetInstance<GameDanceStudioData>();

			int rounds = 0;
			while (!Boot.Get<bool>(manager, "m_Finished"))
			{
				PlayRound(manager, false);
				rounds++;
				// The lesson must never need more rounds than star3.
				Assert.True(rounds <= level.star3);
			}

			// The sequence starts at startingSequenceLength and grows by one each round, so after
			// r rounds its length is startingSequenceLength - 1 + r, which must equal star3. For
			// example, a start of 3 with a star3 of 6 takes 4 rounds.
			Assert.Equal(level.star3, level.startingSequenceLength - 1 + rounds);
			Assert.Equal(3, data.m_CurStarCount);
			// The best round saved is star3, the longest sequence played.
			Assert.Equal(level.star3, record.DanceStudioBest);
			EngineHost.RunSeconds(1.5f);
			Assert.NotNull(Object.FindObjectOfType<GameDanceStudioResultPopup>());
			Assert.Equal(3, TallenorRoot.GetInstance<GameGlobalData>().curGetStarCount);
			EngineHost.Stop();
		}

		[Fact]
		public void AWrongTapEndsTheLessonAndZeroStarsOffersATryAgainThatStartsItOver()
		{
			// Past the first-time flow the hand guide no longer holds the other icons back.
			Boot.Start().FlowStep = 5;
			GameDanceStudioSceneManage manager = EnterStudio();
			GameDanceStudioData data = TallenorRoot.GetInstance<GameDanceStudioData>();

			PlayRound(manager, true);

			// A single wrong tap ends the lesson with no stars.
			Assert.True(Boot.Get<bool>(manager, "m_Finished"));
			Assert.Equal(0, data.m_CurStarCount);
			EngineHost.RunSeconds(2f);
			Assert.NotNull(Object.FindObjectOfType<GameDanceStudioTryAgainPopup>());
			Assert.Null(Object.FindObjectOfType<GameDanceStudioResultPopup>());

			// tryagain_v closes the popup and restarts the lesson, which is then no longer
			// finished.
			Boot.Press("tryagain_v");
			EngineHost.RunSeconds(1f);
			Assert.Null(Object.FindObjectOfType<GameDanceStudioTryAgainPopup>());
			Assert.False(Boot.Get<bool>(manager, "m_Finished"));
			PlayRound(manager, false);
			// After one correct round of the restarted lesson, the step count is 2.
			Assert.Equal(2, data.m_CurStep);
			EngineHost.Stop();
		}
	}
}
