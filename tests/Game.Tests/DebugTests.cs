using Game;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class DebugTests
	{
		private static GameRecordStateModel EnterGod()
		{
			Boot.Start();
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			new GameObject("GOD").AddComponent<GODTestSceneManager>();
			EngineHost.RunFrames(3);
			return TallenorRoot.GetInstance<GameRecordStateModel>();
		}

		private static void Click(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<TallenorUINormalButton>().OnPointerClick(null);
			EngineHost.RunFrames(2);
		}

		private static void ClickInPopup(string popupName, string buttonName)
		{
			GameObject.Find(popupName).transform.Find(buttonName).GetComponent<TallenorUINormalButton>().OnPointerClick(null);
		}

		[Fact]
		public void AddXPAndAddTicketsChangeTheSavedRecord()
		{
			string data = Boot.NewDataFolder();
			Boot.Start(data);
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			new GameObject("GOD").AddComponent<GODTestSceneManager>();
			EngineHost.RunFrames(3);
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			int xp = record.CurSemesterPoint;
			int tickets = record.ContestTickets;

			Click("AddXP");
			Click("AddTickets");

			Boot.Start(data);
			record = TallenorRoot.GetInstance<GameRecordStateModel>();
			Assert.Equal(xp + 100, record.CurSemesterPoint);
			Assert.Equal(tickets + 10, record.ContestTickets);
			EngineHost.Stop();
		}

		[Fact]
		public void ChooseSemesterRewritesProgressAndReentersTheMap()
		{
			GameRecordStateModel record = EnterGod();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();

			Click("ChooseSemester");
			ClickInPopup("ChooseSemesterTest", "Semester5");
			EngineHost.RunSeconds(1f);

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
			EnterGod();
			Click("speed");
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			new GameObject("GOD").AddComponent<GODTestSceneManager>();
			EngineHost.RunFrames(2);
			Assert.Equal(2f, Time.timeScale);

			Click("normalSpeed");
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			new GameObject("GOD").AddComponent<GODTestSceneManager>();
			EngineHost.RunFrames(2);
			Assert.Equal(1f, Time.timeScale);
			EngineHost.Stop();
		}

		[Fact]
		public void ChooseShowEntersTheShowWithTheChosenDanceType()
		{
			EnterGod();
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
			EnterGod();
			Click("GLDJSON");
			ClickInPopup("ChooseGLDJSONTest", "ShowScore");
			EngineHost.RunFrames(2);

			string shown = GameObject.Find("ChooseGLDJSONTest").GetComponentInChildren<UnityEngine.UI.Text>(true).text;
			Assert.Equal(TallenorRoot.GetInstance<GameGLDData>().ShowScoreJsonData, shown);
			Assert.Contains("\"battle\"", shown);
			EngineHost.Stop();
		}
	}
}
