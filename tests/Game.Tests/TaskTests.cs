using System;
using Game;
using TabTale;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class TaskTests
	{
		[Fact]
		public void CompletingASceneTicksItsMissionAndTheFinishedMissionGivesItsXP()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			tasks.AddNewTaskData(tasks.GetMissonById(1));
			MapTests.EnterMap();
			GameGlobalData global = TallenorRoot.GetInstance<GameGlobalData>();
			int xp = record.CurSemesterPoint;

			global.curCompleteScene = TallenorSceneID.DanceStudioBallet;
			GameTaskManager.Instance.CheckTaskStatus();
			EngineHost.RunSeconds(4f);
			Assert.True(tasks.IsTaskCompleted(1));
			Assert.False(tasks.taskRecordList.Exists(t => t.taskId == 1));
			Assert.Equal(xp + TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_Mission, record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void ASideMissionComesWithinTheDesignDelayAfterAFinishedMission()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			tasks.AddNewTaskData(tasks.GetMissonById(1));
			MapTests.EnterMap();
			TallenorRoot.GetInstance<GameGlobalData>().curCompleteScene = TallenorSceneID.DanceStudioBallet;
			GameTaskManager.Instance.CheckTaskStatus();
			EngineHost.RunSeconds(4f);
			tasks.genericMissionEnable = true;
			GameMissionGLD delay = TallenorRoot.GetInstance<GameGLDData>().missionGLD;

			EngineHost.RunSeconds(delay.Min - 5f);
			Assert.Equal(0, tasks.freeGenericTaskCount);
			EngineHost.RunSeconds(delay.Max - delay.Min + 5f);
			Assert.Equal(1, tasks.freeGenericTaskCount);
			Assert.Equal(1, tasks.genericMissionStep);
			EngineHost.Stop();
		}

		[Fact]
		public void TheRankPlacesThePlayerAmongTheDancersByFans()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			record.CharacterFans = 30;
			MapTests.EnterMap();
			int above = RankItemData.Instance.AllVideosData.rankVideoData.FindAll(d => d.fansNum > 30).Count;
			Assert.Equal(20, above);
			Assert.Equal(above + 1, RankItemData.Instance.CharacterCurIndex);
			Assert.True(RankItemData.Instance.isLevelup);
			Assert.InRange((record.rankTime - DateTime.Now).TotalHours, 23.9, 24);
			EngineHost.Stop();
		}

		private static void ChooseCountry(string name)
		{
			SelectCountryPopup popup = TallenorLoad.Instantiate<SelectCountryPopup>("SelectCountryPopup", TallenorMainController.Canvas_UI.transform);
			EngineHost.RunFrames(2);
			MapTests.Tap(Array.Find(popup.GetComponentsInChildren<SelectCountryItemButton>(), b => b.CountryName == name));
			MapTests.Tap(popup.transform.Find("SelectOk").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
		}

		[Fact]
		public void ChoosingACountryFromTheLoadedListSavesItAndSwapsItWithTheRivalInTheScores()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			GameCountryScoreStateModel scores = TallenorRoot.GetInstance<GameCountryScoreStateModel>();
			record.FlowStep = 7;
			MapTests.EnterMap();
			ChooseCountry("Albania");
			Assert.Equal("Albania", record.CountryName);
			Assert.Equal("Flags/al", record.CountryIconName);
			Assert.False(record.FirstChooseCountry);
			int rivalScore = scores.CountryDataList.Find(c => c.countrySimpleName == "Flags/us").score;

			ChooseCountry("United States");
			Assert.Equal("Flags/us", record.CountryIconName);
			CountryData swapped = scores.CountryDataList.Find(c => c.countrySimpleName == "Flags/al");
			Assert.Equal("Albania", swapped.countryName);
			Assert.Equal(rivalScore, swapped.score);
			EngineHost.Stop();
		}

		[Fact]
		public void ReachingTheXPNeedWithTheStoryDoneMovesToTheNextSemesterAndGivesATicket()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			record.CurSemesterPoint = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(1).m_NextCourseNeedXP;
			MapTests.EnterMap();
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameReportCardPopup>());

			tasks.SetAllStoryMissionComplete(1);
			MapTests.EnterMap();
			GameReportCardPopup reportCard = UnityEngine.Object.FindObjectOfType<GameReportCardPopup>();
			Assert.NotNull(reportCard);
			EngineHost.RunSeconds(1f);
			MapTests.Tap(reportCard.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
			GameTopDancersPopup topDancers = UnityEngine.Object.FindObjectOfType<GameTopDancersPopup>();
			Assert.NotNull(topDancers);
			EngineHost.RunSeconds(2f);
			MapTests.Tap(topDancers.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(4f);
			Assert.Equal(2, record.CurSemester);
			Assert.Equal(1, record.ContestTickets);
			Assert.True(record.IsNewSemester);
			EngineHost.Stop();
		}

		[Fact]
		public void SpecialOfferShowsOncePerSessionPastTheThresholdsUntilAFullPackIsBought()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			TallenorGlobalRecordModel session = TallenorRoot.GetInstance<TallenorGlobalRecordModel>();
			session.GameDuration = 41;
			session.SessionNumber = 2;
			GameMapSceneManager map = MapTests.EnterMap();
			Assert.Null(GameObject.Find("SpecialOffer"));

			session.SessionNumber = 3;
			map = MapTests.EnterMap();
			Assert.NotNull(GameObject.Find("SpecialOffer"));
			Assert.InRange((record.specialOfferTime - DateTime.Now).TotalHours, 23.9, 24);
			Assert.True(map.specialOfferUi.uiBtn.activeSelf);
			map = MapTests.EnterMap();
			Assert.Null(GameObject.Find("SpecialOffer"));
			Assert.Equal(1, record.GetInt("specialOfferPopupAppearTimes"));

			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.FullGame);
			Assert.False(map.specialOfferUi.uiBtn.activeSelf);
			EngineHost.Stop();
		}

		[Fact]
		public void DanceChallengeComesSoonThenGivesATicketWhenItsTimerEnds()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver = true;
			MapTests.EnterMap();
			GameObject comeSoon = GameObject.Find("GameDanceChallengeComeSoonPopup");
			Assert.NotNull(comeSoon);
			Assert.True(record.WaitTimeForDanceChallenge);
			Assert.InRange((record.DanceChallengeTime - DateTime.Now).TotalHours, 11.9, 12);
			MapTests.Tap(comeSoon.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(4f);
			Assert.Equal(0, record.ContestTickets);

			record.DanceChallengeTime = DateTime.Now.AddSeconds(-1);
			MapTests.EnterMap();
			GameObject challenge = GameObject.Find("GameDanceChallengePopup");
			MapTests.Tap(challenge.transform.Find("dancechallenge_ok").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(3f);
			Assert.Equal(1, record.ContestTickets);
			Assert.True(record.CanChallenge);
			Assert.Equal(TallenorSceneID.Contest, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void ChoosingTheNextClassSetsItsDanceTypeAndLevel()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 7;
			record.CurSemester = 2;
			record.IsNewSemester = true;
			record.SetDanceTypeLevel(DanceType.Ballet, 0);
			record.curSelectDanceType = DanceType.Ballet;
			MapTests.EnterMap();
			EngineHost.RunSeconds(2f);
			GameChooseSemesterPopup popup = UnityEngine.Object.FindObjectOfType<GameChooseSemesterPopup>();
			GameClassButton hiphop = Array.Find(popup.GetComponentsInChildren<GameClassButton>(), b => b.ClassData.m_DanceType == DanceType.Hiphop);
			MapTests.Tap(hiphop);
			EngineHost.RunSeconds(2f);
			Assert.Equal(DanceType.Hiphop, record.curSelectDanceType);
			Assert.Equal(0, record.GetDanceTypeLevel(DanceType.Hiphop));
			Assert.Equal(1, record.GetDanceTypeLevel(DanceType.Ballet));
			Assert.Equal(DanceType.Hiphop, TallenorRoot.GetInstance<GameTaskStateModel>().recordDanceType);
			Assert.True(record.IsChooseSemesterShowed);
			EngineHost.Stop();
		}

		[Fact]
		public void TheTicketPopupsRewardedVideoGivesOneTicketOnlyWhenWatched()
		{
			Boot.Start();
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.ContestTickets = 0;
			TallenorMainController.EnterScene(TallenorSceneID.Contest);
			new GameObject("Contest").AddComponent<ContestSceneManager>();
			new GameObject("DanceTypes").AddComponent<ContestDesignDanceTypeControl>();
			EngineHost.RunSeconds(2f);
			// The player is choosing a dance style without tickets while a video is ready (DanceTypeButton).
			TallenorRoot.GetInstance<ContestData>().curDanceStep = ContestStep.SelectCamp;
			TallenorMainController.ShowPopup("RequestTicketsPopupForRV");
			EngineHost.RunFrames(2);
			GameElementData requested = null;
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(data => requested = data);
			MapTests.Tap(GameObject.Find("RequestRV").GetComponent<TallenorUINormalButton>());
			Assert.Equal("rewardcontestticket", requested.key);
			Assert.Equal(0, record.ContestTickets);

			TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, requested);
			Assert.Equal(1, record.ContestTickets);
			EngineHost.Stop();
		}
	}
}
