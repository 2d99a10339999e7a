/*
 * Tests the buttons of the GOD debug scene. Each test boots the game, enters that scene with its
 * manager added by hand, presses buttons by key through Boot.Press, and then checks the save
 * record, the time scale, or the text shown. Click runs two frames after each press. ClickInPopup
 * taps a named child of an open popup and leaves the timing to the caller.
 */
using Game;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class DebugTests
	{
		private static void EnterGod()
		{
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			// The manager is added after EnterScene, and three frames let it start before any
			// press.
			new GameObject("GOD").AddComponent<GODTestSceneManager>();
			EngineHost.RunFrames(3);
		}

		private static GameRecordStateModel StartInGod(string dataFolder = null)
		{
			GameRecordStateModel record = Boot.Start(dataFolder);
			EnterGod();
			return record;
		}

		private static void Click(string name)
		{
			Boot.Press(name);
			EngineHost.RunFrames(2);
		}

		private static void ClickInPopup(string popupName, string buttonName)
		{
			Boot.Tap(GameObject.Find(popupName).transform.Find(buttonName).GetComponent<TallenorUINormalButton>());
		}

		[Fact]
		public void AddXPAndAddTicketsChangeTheSavedRecord()
		{
			string data = Boot.NewDataFolder();
			GameRecordStateModel record = StartInGod(data);
			int xp = record.CurSemesterPoint;
			int tickets = record.ContestTickets;

			Click("AddXP");
			Click("AddTickets");

			// Booting again from the same data folder reads the record back from disk. This proves
			// the XP and ticket changes were saved, not only held in memory.
			record = Boot.Start(data);
			// The expected steps are 100 XP and 10 tickets per press.
			Assert.Equal(xp + 100, record.CurSemesterPoint);
			Assert.Equal(tickets + 10, record.ContestTickets);
			EngineHost.Stop();
		}

		[Fact]
		public void ChooseSemesterRewritesProgressAndReentersTheMap()
		{
			GameRecordStateModel record = StartInGod();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();

			Click("ChooseSemester");
			ClickInPopup("ChooseSemesterTest", "Semester5");
			EngineHost.RunSeconds(1f);

			// The Semester5 button yields CurSemester 4, and the XP is set to that course's
			// next-course need.
			Assert.Equal(4, record.CurSemester);
			Assert.Equal(gld.m_EpisodePlanData.GetCourse(4).m_NextCourseNeedXP, record.CurSemesterPoint);
			Assert.Equal(2, record.CurYear);
			Assert.Equal(7, record.FlowStep);
			Assert.Equal(DialogueID.DialogueID_28, record.CurDialogueID);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void SpeedButtonsSetTheTimeScaleOfTheNextScene()
		{
			StartInGod();
			Click("speed");
			// The speed chosen shows in Time.timeScale only after a scene is entered again, which
			// is why EnterGod is repeated before each check.
			EnterGod();
			Assert.Equal(2f, Time.timeScale);

			Click("normalSpeed");
			EnterGod();
			Assert.Equal(1f, Time.timeScale);
			EngineHost.Stop();
		}

		[Fact]
		public void ChooseShowEntersTheShowWithTheChosenDanceType()
		{
			StartInGod();
			Click("ChooseShow");
			ClickInPopup("ChooseShowTest", "JazzShow");
			EngineHost.RunSeconds(1f);

			Assert.Equal(DanceType.Jazz, TallenorRoot.GetInstance<GameTaskStateModel>().recordDanceType);
			Assert.Equal(TallenorSceneID.Show, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void GLDJsonShowsTheRawDesignData()
		{
			StartInGod();
			Click("GLDJSON");
			ClickInPopup("ChooseGLDJSONTest", "ShowScore");
			EngineHost.RunFrames(2);

			string shown = GameObject.Find("ChooseGLDJSONTest").GetComponentInChildren<UnityEngine.UI.Text>(true).text;
			// The popup's text must equal the raw score JSON held by the design data.
			Assert.Equal(TallenorRoot.GetInstance<GameGLDData>().ShowScoreJsonData, shown);
			Assert.Contains("\"battle\"", shown);
			EngineHost.Stop();
		}
	}
}
