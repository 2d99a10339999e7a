/*
 * Plays the Show scene: choosing a stage item, filling the move slots, dancing and reading the
 * result popup. It also covers a locked stage item and an effect tapped during the dance.
 * EnterShow builds the scene with extra canvas groups, a scroll view, four move slots and four
 * progress icons, and it stores the slots in s_Slots. ChooseMovesAndDance reads s_Slots, so
 * EnterShow must run before it in each test. The expected scores are rebuilt from the game's own
 * score data and record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class ShowTests
	{
		/// <summary>
		/// EnterShow sets this field and ChooseMovesAndDance reads it. It holds the move slot
		/// buttons of the scene that was built last.
		/// </summary>
		private static GameDanceSelectSkillItemButton[] s_Slots;

		/// <summary>Enters the Show with the scene parts its steps use: the task view and the manager,
		/// whose stage lists sit in a scroll view with canvas groups, whose move row holds four slots
		/// (the play-move button two icons) and whose dance view a progress icon per slot.</summary>
		private static ShowSceneManager EnterShow()
		{
			ShowSceneManager manager = null;
			Boot.Enter(TallenorSceneID.Show, scene =>
			{
				GameObject root = new GameObject("Show");
				root.AddComponent<GameTaskManager>();
				manager = root.AddComponent<ShowSceneManager>();
				manager.stageDesignControl.cateGride.gameObject.AddComponent<CanvasGroup>();
				manager.stageDesignControl.itemsGride.gameObject.AddComponent<CanvasGroup>();
				manager.stageDesignControl.itemsGride.transform.parent.gameObject.AddComponent<ScrollRect>();
				manager.movesDesignControl.gameObject.AddComponent<SetCanvasBounds>();
				GameObject slots = Boot.Get<GameObject>(manager.movesDesignControl, "m_SelectSkillTrans");
				Boot.Set(Boot.Get<object>(manager.movesDesignControl, "m_ShowSkillBtn"), "m_Icon", new[] { new GameObject().AddComponent<Image>(), new GameObject().AddComponent<Image>() });
				for (int i = 0; i < 4; i++)
				{
					Boot.Child(slots, "Slot" + i).AddComponent<GameDanceSelectSkillItemButton>();
				}
				// Passing true includes inactive children, so slots that are hidden at that moment
				// are still kept.
				s_Slots = slots.GetComponentsInChildren<GameDanceSelectSkillItemButton>(true);
				for (int i = 0; i < 4; i++)
				{
					GameObject progress = Boot.Child(manager.playDanceControl.prgressUI, "Progress" + i);
					progress.AddComponent<Image>();
					Boot.Child(progress, "Done");
				}
			});
			// Three seconds let the manager start and fill its lists before a test taps.
			EngineHost.RunSeconds(3f);
			return manager;
		}

		private static StageDesignItemButton StageItem(Predicate<StageDesignItemButton> match)
		{
			return Array.Find(UnityEngine.Object.FindObjectsOfType<StageDesignItemButton>(), match);
		}

		/// <summary>Goes on to the moves, fills every open slot with the next ballet move and starts the
		/// dance; returns the chosen move indices.</summary>
		private static List<int> ChooseMovesAndDance(ShowSceneManager manager)
		{
			Boot.Press("GotoSelectMove");
			EngineHost.RunSeconds(1f);
			List<GameSkillsData> moves = TallenorRoot.GetInstance<GameGlobalData>().GetSkillItemList(DanceType.Ballet);
			List<int> chosen = new List<int>();
			for (int i = 0; i < s_Slots.Length; i++)
			{
				// Only open slots get a move, and slot i gets ballet move i, so the move at a
				// locked slot's index goes unused.
				if (!s_Slots[i].IsLock)
				{
					s_Slots[i].AddSkill(moves[i], null);
					chosen.Add(moves[i].m_Index);
				}
			}
			// Every open slot must be filled before ToDance is pressed.
			Assert.True(manager.movesDesignControl.IsFillOver());
			Boot.Press("ToDance");
			return chosen;
		}

		[Fact]
		public void ShowWithChosenStageAndMovesEndsWithTheGradeAndXPOfItsScore()
		{
			GameRecordStateModel record = Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			int xpBefore = record.CurSemesterPoint;
			ShowSceneManager manager = EnterShow();

			StageDesignItemButton stageItem = StageItem(b => b.selfData.lockType == TallenorLockType.Non && !b.isSelect);
			Boot.Tap(stageItem);
			EngineHost.RunSeconds(0.5f);
			Assert.True(stageItem.isSelect);

			List<int> chosen = ChooseMovesAndDance(manager);
			List<GameSkillsData> moves = globalData.GetSkillItemList(DanceType.Ballet);
			// These two runs cover the dance and the time after it, before the result popup is
			// read.
			EngineHost.RunSeconds(60f);
			EngineHost.RunSeconds(8f);

			ShowResultPopupManager result = UnityEngine.Object.FindObjectOfType<ShowResultPopupManager>();
			GameScoresGLD scores = TallenorRoot.GetInstance<GameGLDData>().scoresData;
			// The skill score weighs the ballet level twice and fitness once, using integer
			// division. For example, scores of 60 and 30 give (120 + 30) / 3 = 50.
			int skill = (2 * scores.GetSkillLevelScore(record.danceBalletLevel).skillScore + scores.GetSkillLevelScore(record.fitnessLevel).skillScore) / 3;
			Assert.Equal(skill.ToString(), result.fitnessScoreText.text);
			// Counts the ballet moves whose class status is open (0 or more).
			int usable = moves.FindAll(m => record.GetClassStatus(DanceType.Ballet, m.lockCourse) >= 0).Count;
			// Performance is the share of usable moves times 60, plus 8 and 6 for each chosen
			// move. For example, 3 of 6 usable moves with 4 chosen gives 30 + 32 + 24 = 86. The
			// shown dance score must lie between that value and 9 more, capped at 100.
			int performance = (int)((float)usable / moves.Count * 60f) + 8 * chosen.Count + 6 * chosen.Count;
			Assert.InRange(int.Parse(result.danceScoreText.text), Math.Min(performance, 100), Math.Min(performance + 9, 100));
			int total = int.Parse(result.finalScoreText.text.TrimStart('+'));
			// The grade drops by one from 7 for every 40 points. For example, a total of 130 gives
			// 7 - 3 = 4, so LastShowLevel is 5 and the XP gain is 30. Totals of 280 or more clamp
			// to grade 0.
			int grade = Mathf.Clamp(7 - total / 40, 0, 7);
			int[] xpByGrade = { 40, 40, 40, 30, 30, 20, 10, 10 };
			Assert.Equal(grade + 1, record.LastShowLevel);
			Assert.Equal(xpBefore + xpByGrade[grade], record.CurSemesterPoint);
			// The chosen move indices are kept as the ballet record.
			Assert.Equal(chosen, record.GetRecordMovesByDance(DanceType.Ballet));

			result.ClosePopup();
			EngineHost.RunSeconds(3f);
			Assert.Equal(1, record.ShowCompleteTimes);
			// Closing the result counts one completed show and moves the flow step to 6.
			Assert.Equal(6, record.FlowStep);
			EngineHost.Stop();
		}

		[Fact]
		public void LockedStageItemIsRefusedUnbought()
		{
			Boot.Start();
			EnterShow();
			StageDesignData stageData = TallenorRoot.GetInstance<StageDesignData>();
			// A free item is selected first, so the stage already has a selection when the locked
			// item is tapped.
			Boot.Tap(StageItem(b => b.selfData.lockType == TallenorLockType.Non && !b.isSelect));
			EngineHost.RunSeconds(0.5f);
			StageDesignItemButton locked = StageItem(b => b.selfData.lockType == TallenorLockType.IAP);

			// The IAP item is not bought, so the tap must leave it unselected and out of the stage
			// data.
			Boot.Tap(locked);
			EngineHost.RunSeconds(0.5f);
			Assert.False(locked.isSelect);
			Assert.False(stageData.haveSelect(locked.selfData.instancePrefab));
			EngineHost.Stop();
		}

		[Fact]
		public void EffectTappedDuringTheDanceIsLoggedAtItsTime()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			ShowSceneManager manager = EnterShow();
			ChooseMovesAndDance(manager);
			// The time is taken right after the dance starts, to compare with the time logged for
			// the effect.
			float danceStart = Time.time;
			EngineHost.RunSeconds(6f);

			float tapTime = Time.time - danceStart;
			// Taps the effects in turn until one is logged. The first entry must then be that
			// effect, marked as added, at about its tap time.
			foreach (DanceEffectItemButton effect in UnityEngine.Object.FindObjectsOfType<DanceEffectItemButton>())
			{
				Boot.Tap(effect);
				if (globalData.CurPlayerEffectData.Count > 0)
				{
					GameSceneEffectData logged = globalData.CurPlayerEffectData[0];
					Assert.Equal(effect.selfData.instancePrefab, logged.m_Prefab);
					Assert.True(logged.m_Add);
					// The play clock adds each frame's time rounded to hundredths, so it lags a little.
					Assert.InRange(logged.m_Time, tapTime * 0.85f, tapTime);
					EngineHost.Stop();
					return;
				}
			}
			Assert.Fail("no effect could be tapped");
		}
	}
}
