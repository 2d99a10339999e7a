/*
 * Integration tests that boot the game with Boot, advance it with EngineHost time or frame steps
 * and simulated taps, then check state models fetched from TallenorRoot. Every test starts the
 * engine with Boot.Start or Boot.StartPastFlow, sets or changes record fields, and ends with
 * EngineHost.Stop. Most tests also enter the map through MapTests.EnterMap to trigger map-time
 * logic. The helpers CompleteTheBalletMission and ChooseCountry hold steps that more than one test
 * repeats. The tests cover missions, side missions, fan rank, country choice, semester change, the
 * special offer, the dance challenge, class choice and the rewarded ticket video.
 */
using System;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class TaskTests
	{
		/// <summary>On the Map with mission 1 (complete the ballet studio) received, the player completes
		/// the ballet studio.</summary>
		private static GameTaskStateModel CompleteTheBalletMission()
		{
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			// The mission is added before the map is entered, so the map sees it as already
			// received.
			tasks.AddNewTaskData(tasks.GetMissonById(1));
			MapTests.EnterMap();
			// Marking the ballet studio as the completed scene and then calling CheckTaskStatus is
			// what counts the mission as done; the four seconds let any follow-up run before
			// callers assert.
			TallenorRoot.GetInstance<GameGlobalData>().curCompleteScene = TallenorSceneID.DanceStudioBallet;
			GameTaskManager.Instance.CheckTaskStatus();
			EngineHost.RunSeconds(4f);
			return tasks;
		}

		[Fact]
		public void CompletingASceneTicksItsMissionAndTheFinishedMissionGivesItsXP()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			// XP is read before completion, so the later difference is exactly the mission reward
			// from the episode plan data.
			int xp = record.CurSemesterPoint;
			GameTaskStateModel tasks = CompleteTheBalletMission();
			Assert.True(tasks.IsTaskCompleted(1));
			// A finished mission counts as completed yet no longer appears among the active task
			// records.
			Assert.False(tasks.taskRecordList.Exists(t => t.taskId == 1));
			Assert.Equal(xp + TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_Mission, record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void ASideMissionComesWithinTheDesignDelayAfterAFinishedMission()
		{
			Boot.StartPastFlow();
			GameTaskStateModel tasks = CompleteTheBalletMission();
			// Side missions are switched on only after the ballet mission is finished.
			tasks.genericMissionEnable = true;
			GameMissionGLD delay = TallenorRoot.GetInstance<GameGLDData>().missionGLD;

			// The two waits add up to exactly delay.Max. With Min 30 and Max 90, for example, the
			// test runs 25 seconds and expects no side mission, then 65 more and expects one.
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
			GameRecordStateModel record = Boot.StartPastFlow();
			// With 30 fans, the dance data is expected to hold 20 dancers with more than 30.
			record.CharacterFans = 30;
			MapTests.EnterMap();
			int above = RankItemData.Instance.AllVideosData.rankVideoData.FindAll(d => d.fansNum > 30).Count;
			Assert.Equal(20, above);
			// The player's index is 1-based and sits just after every dancer with strictly more
			// fans, so 20 above gives index 21.
			Assert.Equal(above + 1, RankItemData.Instance.CharacterCurIndex);
			Assert.True(RankItemData.Instance.isLevelup);
			// Entering the map sets the next rank time about 24 hours ahead.
			Assert.InRange((record.rankTime - DateTime.Now).TotalHours, 23.9, 24);
			EngineHost.Stop();
		}

		/// <summary>Picks the country in the popup and returns the popup's head icon.</summary>
		private static Image ChooseCountry(string name)
		{
			SelectCountryPopup popup = TallenorLoad.Instantiate<SelectCountryPopup>("SelectCountryPopup", TallenorMainController.Canvas_UI.transform);
			// Two frames let the popup build its country buttons before they are searched by name.
			EngineHost.RunFrames(2);
			Boot.Tap(Array.Find(popup.GetComponentsInChildren<SelectCountryItemButton>(), b => b.CountryName == name));
			Boot.Tap(popup.transform.Find("SelectOk").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
			return Boot.Get<Image>(popup, "m_HeadIcon");
		}

		[Fact]
		public void ChoosingACountryFromTheLoadedListSavesItAndSwapsItWithTheRivalInTheScores()
		{
			GameRecordStateModel record = Boot.Start();
			GameCountryScoreStateModel scores = TallenorRoot.GetInstance<GameCountryScoreStateModel>();
			record.FlowStep = 7;
			MapTests.EnterMap();
			GameRoleDB role = TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos;
			role.name = "Zoe";
			// The first choice shows the role's own head icon, whatever the player named her.
			Assert.Equal(role.roleID.ToString(), ChooseCountry("Albania").sprite.name);
			Assert.Equal("Albania", record.CountryName);
			Assert.Equal("Flags/al", record.CountryIconName);
			Assert.False(record.FirstChooseCountry);
			// The rival's score is read before the second choice so it can be compared after the
			// swap.
			int rivalScore = scores.CountryDataList.Find(c => c.countrySimpleName == "Flags/us").score;

			ChooseCountry("United States");
			Assert.Equal("Flags/us", record.CountryIconName);
			CountryData swapped = scores.CountryDataList.Find(c => c.countrySimpleName == "Flags/al");
			Assert.Equal("Albania", swapped.countryName);
			// After the player switches to the United States, the entry still flagged "Flags/al"
			// keeps the name Albania and now holds the score the United States had before.
			Assert.Equal(rivalScore, swapped.score);
			EngineHost.Stop();
		}

		[Fact]
		public void ReachingTheXPNeedWithTheStoryDoneMovesToTheNextSemesterAndGivesATicket()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			// XP is set to exactly the amount course 1 needs for the next course.
			record.CurSemesterPoint = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(1).m_NextCourseNeedXP;
			MapTests.EnterMap();
			// Enough XP alone shows no report card while the story missions are still open.
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameReportCardPopup>());

			// The map is entered again because the report card is checked only on entry.
			tasks.SetAllStoryMissionComplete(1);
			MapTests.EnterMap();
			GameReportCardPopup reportCard = UnityEngine.Object.FindObjectOfType<GameReportCardPopup>();
			Assert.NotNull(reportCard);
			EngineHost.RunSeconds(1f);
			// Closing the report card leads to the top dancers popup, and closing that one moves
			// the record to semester 2 with a ticket.
			Boot.Tap(reportCard.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
			GameTopDancersPopup topDancers = UnityEngine.Object.FindObjectOfType<GameTopDancersPopup>();
			Assert.NotNull(topDancers);
			EngineHost.RunSeconds(2f);
			Boot.Tap(topDancers.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(4f);
			Assert.Equal(2, record.CurSemester);
			Assert.Equal(1, record.ContestTickets);
			Assert.True(record.IsNewSemester);
			EngineHost.Stop();
		}

		[Fact]
		public void SpecialOfferShowsOncePerSessionPastTheThresholdsUntilAFullPackIsBought()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			TallenorGlobalRecordModel session = TallenorRoot.GetInstance<TallenorGlobalRecordModel>();
			// With 41 of game duration, session 2 shows no offer and session 3 does, so the
			// session threshold falls between them.
			session.GameDuration = 41;
			session.SessionNumber = 2;
			GameMapSceneManager map = MapTests.EnterMap();
			Assert.Null(GameObject.Find("SpecialOffer"));

			session.SessionNumber = 3;
			map = MapTests.EnterMap();
			Assert.NotNull(GameObject.Find("SpecialOffer"));
			Assert.InRange((record.specialOfferTime - DateTime.Now).TotalHours, 23.9, 24);
			Assert.True(map.specialOfferUi.uiBtn.activeSelf);
			// A second map entry in the same session shows no popup again, and the appear count
			// stays at 1.
			map = MapTests.EnterMap();
			Assert.Null(GameObject.Find("SpecialOffer"));
			Assert.Equal(1, record.GetInt("specialOfferPopupAppearTimes"));

			// Marking the full pack as bought hides the offer button on the map.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.FullGame);
			Assert.False(map.specialOfferUi.uiBtn.activeSelf);
			EngineHost.Stop();
		}

		[Fact]
		public void DanceChallengeComesSoonThenGivesATicketWhenItsTimerEnds()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver = true;
			MapTests.EnterMap();
			GameObject comeSoon = GameObject.Find("GameDanceChallengeComeSoonPopup");
			Assert.NotNull(comeSoon);
			Assert.True(record.WaitTimeForDanceChallenge);
			// The first entry after the first-time flow starts a 12 hour wait for the challenge.
			Assert.InRange((record.DanceChallengeTime - DateTime.Now).TotalHours, 11.9, 12);
			Boot.Tap(comeSoon.transform.Find("Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(4f);
			Assert.Equal(0, record.ContestTickets);

			// Moving the challenge time one second into the past makes the next map entry show the
			// challenge itself.
			record.DanceChallengeTime = DateTime.Now.AddSeconds(-1);
			MapTests.EnterMap();
			GameObject challenge = GameObject.Find("GameDanceChallengePopup");
			Boot.Tap(challenge.transform.Find("dancechallenge_ok").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(3f);
			Assert.Equal(1, record.ContestTickets);
			Assert.True(record.CanChallenge);
			Assert.Equal(TallenorSceneID.Contest, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		[Fact]
		public void ChoosingTheNextClassSetsItsDanceTypeAndLevel()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			// The record is made to look like the start of semester 2 with ballet chosen at level
			// 0.
			record.CurSemester = 2;
			record.IsNewSemester = true;
			record.SetDanceTypeLevel(DanceType.Ballet, 0);
			record.curSelectDanceType = DanceType.Ballet;
			MapTests.EnterMap();
			EngineHost.RunSeconds(2f);
			GameChooseSemesterPopup popup = UnityEngine.Object.FindObjectOfType<GameChooseSemesterPopup>();
			GameClassButton hiphop = Array.Find(popup.GetComponentsInChildren<GameClassButton>(), b => b.ClassData.m_DanceType == DanceType.Hiphop);
			Boot.Tap(hiphop);
			EngineHost.RunSeconds(2f);
			Assert.Equal(DanceType.Hiphop, record.curSelectDanceType);
			Assert.Equal(0, record.GetDanceTypeLevel(DanceType.Hiphop));
			// Ballet, the class being left, rises from 0 to 1, while Hip-hop starts at 0.
			Assert.Equal(1, record.GetDanceTypeLevel(DanceType.Ballet));
			Assert.Equal(DanceType.Hiphop, TallenorRoot.GetInstance<GameTaskStateModel>().recordDanceType);
			Assert.True(record.IsChooseSemesterShowed);
			EngineHost.Stop();
		}

		[Fact]
		public void TheTicketPopupsRewardedVideoGivesOneTicketOnlyWhenWatched()
		{
			GameRecordStateModel record = Boot.Start();
			record.ContestTickets = 0;
			TallenorMainController.EnterScene(TallenorSceneID.Contest);
			// Both contest components are added by the test itself after the scene is entered.
			new GameObject("Contest").AddComponent<ContestSceneManager>();
			new GameObject("DanceTypes").AddComponent<ContestDesignDanceTypeControl>();
			EngineHost.RunSeconds(2f);
			// The player is choosing a dance style without tickets while a video is ready (DanceTypeButton).
			TallenorRoot.GetInstance<ContestData>().curDanceStep = ContestStep.SelectCamp;
			TallenorMainController.ShowPopup("RequestTicketsPopupForRV");
			EngineHost.RunFrames(2);
			GameElementData requested = null;
			// The listener captures the request so the test can answer it as the ad result.
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(data => requested = data);
			Boot.Tap(GameObject.Find("RequestRV").GetComponent<TallenorUINormalButton>());
			Assert.Equal("rewardcontestticket", requested.key);
			// Only asking for the video gives no ticket; only a watched result of true does.
			Assert.Equal(0, record.ContestTickets);

			TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, requested);
			Assert.Equal(1, record.ContestTickets);
			EngineHost.Stop();
		}
	}
}
