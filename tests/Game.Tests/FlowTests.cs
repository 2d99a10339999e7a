/*
 * Checks the cover page and the audition intro. This covers where starting from the cover leads
 * for each flow step, the skip-story, store and debug buttons, the timed intro video and its pause
 * for a publisher location, the age gate with its sign-in, the audition dance with name entry, and
 * the pause popup. EnterCover and EnterIntro build each scene's objects through Boot.Enter and
 * return the list of scene names loaded afterwards, so navigation is asserted by comparing that
 * list. Tap presses a button by key and runs three frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TabTale;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class FlowTests
	{
		/// <summary>Enters the cover page with its manager placed, as its scene file would; returns the
		/// names of the scenes loaded from then on.</summary>
		private static List<string> EnterCover()
		{
			// The returned list fills as later scenes load, so it is only read after the taps.
			List<string> loaded = Boot.Enter(TallenorSceneID.CoverPage, scene => new GameObject("CoverPage").AddComponent<GameCoverSceneManage>());
			// Five frames let the cover manager start before a button is pressed.
			EngineHost.RunFrames(5);
			return loaded;
		}

		private static void Tap(string buttonKey)
		{
			Boot.Press(buttonKey);
			EngineHost.RunFrames(3);
		}

		/// <summary>
		/// Each row pairs a flow step with the one scene the start must load: steps 2 and 6 give
		/// the Map, and steps 4 and 5 both give the ballet dress-up.
		/// </summary>
		[Theory]
		[InlineData(0, "Intro")]
		[InlineData(1, "Shaping")]
		[InlineData(2, "Map")]
		[InlineData(3, "DanceStudioBallet")]
		[InlineData(4, "DressupBallet")]
		[InlineData(5, "DressupBallet")]
		[InlineData(6, "Map")]
		public void CoverStartAfterThePlayedIntroGoesWhereTheFlowStepLeads(int flowStep, string scene)
		{
			Boot.Start().FlowStep = flowStep;
			List<string> loaded = EnterCover();
			// SkipIntro is pressed ahead of tomap, so the start button then routes by flow step
			// alone.
			Tap("SkipIntro");
			Tap("tomap");
			Assert.Equal(new[] { scene }, loaded);
			EngineHost.Stop();
		}

		[Fact]
		public void SkipStorySetsFlowStep100AndTheStartGoesToTheMap()
		{
			Boot.Start();
			List<string> loaded = EnterCover();
			// SkipStory before the start must set flow step 100 and mark the first-time flow over
			// in the global record, so the start goes to the Map.
			Tap("SkipStory");
			Tap("SkipIntro");
			Tap("tomap");
			Assert.Equal(100, TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep);
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver);
			Assert.Equal(new[] { "Map" }, loaded);
			EngineHost.Stop();
		}

		[Fact]
		public void CoverStoreButtonOpensTheMainStoreAndDebugGoesToTheGodScene()
		{
			Boot.Start();
			List<string> loaded = EnterCover();
			// The store button opens the main store in place: no scene loads, and the list stays
			// empty until Debug loads GOD.
			Tap("MapStore");
			Assert.NotNull(GameObject.Find("MainStore"));
			Assert.Empty(loaded);
			Tap("Debug");
			Assert.Equal(new[] { "GOD" }, loaded);
			EngineHost.Stop();
		}

		[Fact]
		public void FirstStartPlaysBothClipsPausesForAPublisherLocationAndMarksTheIntroPlayedOnlyAtTheEnd()
		{
			GameRecordStateModel record = Boot.Start();
			List<string> loaded = EnterCover();
			Tap("tomap");
			// Ten seconds in, the first clip's image must be fully shown and the second still
			// hidden.
			EngineHost.RunSeconds(10f);
			IntroVideoControl intro = Object.FindObjectOfType<IntroVideoControl>();
			Assert.Equal(1f, intro.videoImage1.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(0f, intro.videoImage2.GetComponent<CanvasGroup>().alpha);

			// A location-shown signal must freeze game time: Time.time stays at the captured value
			// across five seconds of host time, and the second clip stays hidden until the closed
			// signal.
			TallenorRoot.GetInstance<LocationShownSignal>().Dispatch(new Publishing.LocationResult());
			float pausedAt = Time.time;
			EngineHost.RunSeconds(5f);
			Assert.Equal(pausedAt, Time.time);
			Assert.Equal(0f, intro.videoImage2.GetComponent<CanvasGroup>().alpha);
			TallenorRoot.GetInstance<LocationClosedSignal>().Dispatch(new Publishing.LocationResult());

			// After the resume, twelve seconds bring up the second clip, but the played-intro key
			// and the Intro load come only after a further twelve seconds.
			EngineHost.RunSeconds(12f);
			Assert.Equal(1f, intro.videoImage2.GetComponent<CanvasGroup>().alpha);
			Assert.False(record.HasKey("IntroEnterKey"));
			Assert.Empty(loaded);
			EngineHost.RunSeconds(12f);
			Assert.True(record.HasKey("IntroEnterKey"));
			Assert.Equal(new[] { "Intro" }, loaded);
			EngineHost.Stop();
		}

		[Fact]
		public void SkippingTheIntroEndsItAtOnce()
		{
			Boot.Start();
			List<string> loaded = EnterCover();
			Tap("tomap");
			EngineHost.RunSeconds(2f);
			// Skipping two seconds in must set the key and load Intro without waiting out the
			// clips.
			Tap("IntroSkip");
			Assert.True(TallenorRoot.GetInstance<GameRecordStateModel>().HasKey("IntroEnterKey"));
			Assert.Equal(new[] { "Intro" }, loaded);
			EngineHost.Stop();
		}
	
		/// <summary>Enters the Intro with what its scene holds: the manager, the camera that follows, four move
		/// slots and their progress bars.</summary>
		private static List<string> EnterIntro()
		{
			// The manager is added only after the moves tree exists. Its camera animator's object
			// and its fill list are reached through the component that AddComponent returns.
			List<string> loaded = Boot.Enter(TallenorSceneID.Intro, scene =>
			{
				GameObject root = new GameObject("Intro");
				GameObject moves = Boot.Child(root, "movesDesignControl");
				GameObject showMoves = Boot.Child(moves, "m_ShowSkillBtn");
				GameObject icons = Boot.Child(showMoves, "m_Icon");
				Boot.Child(icons, "Play").AddComponent<UnityEngine.UI.Image>();
				Boot.Child(icons, "Grey").AddComponent<UnityEngine.UI.Image>();
				showMoves.AddComponent<GameDanceShowSkillButton>();
				Boot.Child(moves, "Bounds").AddComponent<SetCanvasBounds>();
				GameObject slots = Boot.Child(moves, "m_SelectSkillTrans");
				moves.AddComponent<GameDanceSelectDanceUIControl>();
				// Four select-skill slots, named Slot0 to Slot3.
				for (int i = 0; i < 4; i++)
				{
					Boot.Child(slots, "Slot" + i).AddComponent<GameDanceSelectSkillItemButton>();
				}
				IntroSceneManager manager = root.AddComponent<IntroSceneManager>();
				manager.cameraAnimator.gameObject.AddComponent<CommonTransFollow>();
				// One fill image per progress bar goes into the manager's list; the audition test
				// expects each one at 1 by the end.
				for (int i = 0; i < 4; i++)
				{
					manager.fillImageList.Add(Boot.Child(root, "Fill" + i).AddComponent<UnityEngine.UI.Image>());
				}
			});
			// Three seconds let the intro start before the age gate is tapped.
			EngineHost.RunSeconds(3f);
			return loaded;
		}

		[Fact]
		public void TheAuditionDancesFourBalletMovesThenTheNameLeadsToShapingWithFlowStep1Saved()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			List<string> loaded = EnterIntro();
			// Choosing age 14 closes the gate; three seconds later the move list must hold exactly
			// four buttons.
			Boot.Tap(GameObject.Find("Age14").GetComponent<GameAgeGateDragView>());
			EngineHost.RunSeconds(3f);
			GameDanceSkillListItemButton[] moves = Object.FindObjectsOfType<GameDanceSkillListItemButton>();
			Assert.Equal(4, moves.Length);
			foreach (GameDanceSkillListItemButton move in moves)
			{
				Boot.Tap(move);
				EngineHost.RunSeconds(0.5f);
			}
			// The selected skills must equal the tapped moves, in the order FindObjectsOfType
			// returned them.
			Tap("ToDance");
			Assert.Equal(moves.Select(move => move.DanceSkillData), globalData.SelectSkills);
			// After 45 seconds every bar is full and the name popup is up, but the flow step stays
			// 0 until the name is saved.
			EngineHost.RunSeconds(45f);
			Assert.All(Object.FindObjectOfType<IntroSceneManager>().fillImageList, bar => Assert.Equal(1f, bar.fillAmount, 2));
			Assert.True(TallenorMainController.isPopupShowing);
			Assert.Equal(0, TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep);
			// The name is typed by setting the text object directly before save is pressed.
			GameObject.Find("m_Text").GetComponent<UnityEngine.UI.Text>().text = "Mia";
			Tap("IntroSaveNameBtn");
			EngineHost.RunSeconds(1f);
			Assert.Equal("Mia", globalData.curRoleInfos.name);
			Assert.Equal(1, TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep);
			Assert.Equal(new[] { "Shaping" }, loaded);
			EngineHost.Stop();

			// A new start on the same folder must read flow step 1 back.
			Assert.Equal(1, Boot.Start(folder).FlowStep);
			EngineHost.Stop();
		}
	
		/// <summary>
		/// Age 12 must ask for no sign-in and age 14 for one, both at the gate and again on the
		/// cover after a restart.
		/// </summary>
		[Theory]
		[InlineData(12, 0)]
		[InlineData(14, 1)]
		public void TheAgeChosenAtTheGateIsKeptAndOnlyAnAgeAbove12AsksForSignIn(int age, int signIns)
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			int asked = 0;
			// The counter counts every authenticate event, whether it succeeded or not.
			TallenorRoot.GetInstance<ISocialService>().onAuthenticateEvent += success => asked++;
			EnterIntro();
			Boot.Tap(GameObject.Find("Age" + age).GetComponent<GameAgeGateDragView>());
			EngineHost.RunSeconds(1f);
			Assert.Null(GameObject.Find("GameAgeGatePopup"));
			Assert.Equal(signIns, asked);
			EngineHost.Stop();

			Boot.Start(folder);
			// Reset and subscribed again on the service of the new start, so only the cover's
			// sign-ins are counted.
			asked = 0;
			TallenorRoot.GetInstance<ISocialService>().onAuthenticateEvent += success => asked++;
			EnterCover();
			Assert.True(TallenorGcGpgsService.Instance.AgeGateAgeSelected);
			Assert.Equal(signIns, asked);
			EngineHost.Stop();
		}

		[Fact]
		public void PauseInTheAuditionStopsGameTimeUntilResumed()
		{
			Boot.Start();
			EnterIntro();
			// A time scale of 2 is set first, so the resume can be told apart from a plain reset
			// to 1.
			Time.timeScale = 2f;
			Tap("Pause");
			Assert.Equal(0f, Time.timeScale);

			// Resume is found under the popup by name; thirty frames give the popup time to close.
			Boot.Tap(GameObject.Find("PausePopup").transform.Find("Resume").GetComponent<TallenorUINormalButton>());
			EngineHost.RunFrames(30);
			Assert.Equal(2f, Time.timeScale);
			Assert.Null(GameObject.Find("PausePopup"));
			EngineHost.Stop();
		}
	}
}
