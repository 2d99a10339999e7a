/*
 * Checks what the Map does when its buildings are tapped. This covers opening scenes, greying
 * locked buildings, sending a locked dance to the mini store, picking a club dancer, the fans and
 * tickets labels, the Show building's task and full-version checks, the daily bonus and the
 * hand-guide skip. EnterMap builds the map's objects and one MapHouseButton per scene ID, and
 * Building finds a button by its scene ID. TapAndWait taps that button and returns the scene the
 * global data reports 1.2 seconds later, so a returned Map means the tap was refused or opened a
 * popup.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class MapTests
	{
		/// <summary>
		/// Passing DanceType.None means no dance building is added.
		/// </summary>
		internal static GameMapSceneManager EnterMap(params TallenorSceneID[] buildings)
		{
			return EnterMap(DanceType.None, buildings);
		}

		/// <summary>Enters the Map with what its scene file holds for these jobs: the manager under a
		/// canvas, the task notebook, the semester bar, the hidden rank popup, one building per scene ID and
		/// the dance building of a dance (its dress-up and studio inside).</summary>
		internal static GameMapSceneManager EnterMap(DanceType danceBuilding, params TallenorSceneID[] buildings)
		{
			// Assigned inside the callback, so it is set only once Boot.Enter has run it.
			GameMapSceneManager map = null;
			Boot.Enter(TallenorSceneID.Map, scene =>
			{
				GameObject root = new GameObject("Map");
				root.AddComponent<Canvas>();
				GameObject tasks = Boot.Child(root, "TaskManager");
				Boot.Child(Boot.Child(tasks, "Notebook"), "Badge");
				tasks.AddComponent<Animation>();
				tasks.AddComponent<GameTaskManager>();
				Boot.Child(root, "SemesterBar").AddComponent<GameSemesterControl>();
				GameObject rankPopup = Boot.Child(root, "m_RankPop");
				rankPopup.SetActive(false);
				rankPopup.AddComponent<RankPopupControl>();
				map = root.AddComponent<GameMapSceneManager>();
				// Looked up only after the manager is added; Transform.Find returns null if the
				// object is absent, and AddHouse would then throw.
				Transform parent = root.transform.Find("m_MapBuildingParent");
				foreach (TallenorSceneID id in buildings)
				{
					// Each building is named after its scene ID's enum name.
					AddHouse(parent, id.ToString(), id);
				}
				if (danceBuilding != DanceType.None)
				{
					// The child scene IDs join Dressup or DanceStudio with the dance's enum name;
					// for example, Jazz gives DressupJazz and DanceStudioJazz. Enum.Parse throws
					// if no such ID exists.
					GameObject dance = Boot.Child(parent.gameObject, danceBuilding + "Building");
					dance.AddComponent<Canvas>();
					AddHouse(dance.transform, "m_DressupBuild", (TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), "Dressup" + danceBuilding));
					AddHouse(dance.transform, "m_DanceStudioBuild", (TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), "DanceStudio" + danceBuilding));
					dance.AddComponent<GameDanceBuildButton>().m_DanceType = danceBuilding;
				}
			});
			// Three seconds let the map manager lay out and tint the buildings.
			EngineHost.RunSeconds(3f);
			return map;
		}

		private static void AddHouse(Transform parent, string name, TallenorSceneID id)
		{
			GameObject building = Boot.Child(parent.gameObject, name);
			// The Image is what tests read to check a building's tint.
			building.AddComponent<Image>();
			building.AddComponent<MapHouseButton>().m_SceneID = id;
		}

		private static MapHouseButton Building(GameMapSceneManager map, TallenorSceneID id)
		{
			// Returns the first match in hierarchy order, or null when no button has that ID,
			// which makes the later tap fail.
			foreach (MapHouseButton b in map.GetComponentsInChildren<MapHouseButton>())
			{
				if (b.m_SceneID == id)
				{
					return b;
				}
			}
			return null;
		}

		private static TallenorSceneID TapAndWait(GameMapSceneManager map, TallenorSceneID id)
		{
			Boot.Tap(Building(map, id));
			// 1.2 seconds give a scene change time to show in the global data.
			EngineHost.RunSeconds(1.2f);
			return TallenorRoot.GetInstance<GameGlobalData>().CurSceneID;
		}

		[Fact]
		public void TapOpenBuildingEntersItsScene()
		{
			Boot.StartPastFlow();
			GameMapSceneManager map = EnterMap(TallenorSceneID.Makeup);
			Assert.Equal(TallenorSceneID.Makeup, TapAndWait(map, TallenorSceneID.Makeup));
			EngineHost.Stop();
		}

		[Fact]
		public void LockedBuildingsAreGreyAndADanceWithoutItsClassOpensTheMiniStore()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			// Ballet level 0 is written to the record before entering, while Jazz is left unset.
			record.SetDanceTypeLevel(DanceType.Ballet, 0);
			GameMapSceneManager map = EnterMap(DanceType.Jazz, TallenorSceneID.Spa, TallenorSceneID.DanceStudioBallet);
			// The Spa must be tinted 150/255 grey at full alpha, while the Ballet studio stays
			// white.
			Assert.Equal(new Color(150 / 255f, 150 / 255f, 150 / 255f, 1f), (Color)Building(map, TallenorSceneID.Spa).GetComponent<Image>().color);
			Assert.Equal(Color.white, Building(map, TallenorSceneID.DanceStudioBallet).GetComponent<Image>().color);

			// Tapping the Jazz studio inside the dance building must keep the Map and point the
			// mini store at the Jazz pack.
			Assert.Equal(TallenorSceneID.Map, TapAndWait(map, TallenorSceneID.DanceStudioJazz));
			Assert.Equal(TallenorStoreID.JazzPack, MiniStoreManager.MiniStoreID);
			// The store ID is reset, so the next assert shows that tapping the dance building sets
			// it again.
			MiniStoreManager.MiniStoreID = TallenorStoreID.AllItems;
			Boot.Tap(map.GetComponentInChildren<GameDanceBuildButton>());
			EngineHost.RunSeconds(2f);
			Assert.Equal(TallenorStoreID.JazzPack, MiniStoreManager.MiniStoreID);
			Assert.Equal(TallenorSceneID.DanceStudioBallet, TapAndWait(map, TallenorSceneID.DanceStudioBallet));
			EngineHost.Stop();
		}

		[Fact]
		public void AnOpenDanceBuildingShowsItsDressupAndStudioAndTheStudioEntersTheLesson()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			record.SetDanceTypeLevel(DanceType.Jazz, 0);
			GameMapSceneManager map = EnterMap(DanceType.Jazz);
			MiniStoreManager.MiniStoreID = TallenorStoreID.AllItems;
			Boot.Tap(map.GetComponentInChildren<GameDanceBuildButton>());
			EngineHost.RunSeconds(2f);
			// Once opened, the dance building's dress-up must show with its x scale flipped to -1,
			// and the store ID must stay untouched.
			Assert.Equal(new Vector3(-1, 1, 1), Building(map, TallenorSceneID.DressupJazz).transform.localScale);
			Assert.Equal(TallenorStoreID.AllItems, MiniStoreManager.MiniStoreID);
			Assert.Equal(TallenorSceneID.DanceStudioJazz, TapAndWait(map, TallenorSceneID.DanceStudioJazz));
			EngineHost.Stop();
		}

		[Fact]
		public void TheClubBuildingPicksOneOfTheClubDancers()
		{
			Boot.StartPastFlow();
			GameGlobalData global = TallenorRoot.GetInstance<GameGlobalData>();
			// A character outside the club list is set first, so the assert shows the tap replaced
			// it.
			global.m_CurClubCharacterID = CharacterID.MS_Wilcot;
			GameMapSceneManager map = EnterMap(TallenorSceneID.Club);
			Assert.Equal(TallenorSceneID.Club, TapAndWait(map, TallenorSceneID.Club));
			Assert.Contains(global.m_CurClubCharacterID, new[] { CharacterID.Brittany, CharacterID.Parker, CharacterID.Sam });
			EngineHost.Stop();
		}

		[Fact]
		public void TheMapShowsFansAndTicketsAnd99PlusWithUnlimitedTickets()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			record.CharacterFans = 7;
			record.ContestTickets = 5;
			GameMapSceneManager map = EnterMap();
			Assert.Equal("x 7", map.transform.Find("m_FansText").GetComponent<Text>().text);
			Text tickets = map.transform.Find("m_TrickText").GetComponent<Text>();
			Assert.Equal("x 5", tickets.text);
			// Marking unlimited tickets bought must change the label at once, without running a
			// frame.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.UnlimitedTickets);
			Assert.Equal("x 99+", tickets.text);
			Assert.Equal(3, record.currentStar);
			EngineHost.Stop();
		}

		[Fact]
		public void ShowBuildingNeedsAShowTaskOrTheFullVersion()
		{
			Boot.StartPastFlow();
			GameMapSceneManager map = EnterMap(TallenorSceneID.Show);
			// With no show task and no full version, the tap stays on the Map and shows the
			// no-task popup.
			Assert.Equal(TallenorSceneID.Map, TapAndWait(map, TallenorSceneID.Show));
			Assert.NotNull(GameObject.Find("MapCheckShowNoTaskPopup"));

			// With the full version, the tap opens the dance select popup instead; Close must
			// leave the Map in place and JazzShow must enter the Show in Jazz.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.FullVersion);
			Assert.Equal(TallenorSceneID.Map, TapAndWait(map, TallenorSceneID.Show));
			Boot.Tap(GameObject.Find("MapSelectDancePopup(Clone)/Close").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(2f);
			Assert.Null(GameObject.Find("MapSelectDancePopup(Clone)"));
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);

			Assert.Equal(TallenorSceneID.Map, TapAndWait(map, TallenorSceneID.Show));
			Boot.Tap(GameObject.Find("MapSelectDancePopup(Clone)/JazzShow").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
			Assert.Equal(TallenorSceneID.Show, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			Assert.Equal(DanceType.Jazz, TallenorRoot.GetInstance<GameGlobalData>().curEnterDanceType);
			EngineHost.Stop();
		}

		[Fact]
		public void ShowBuildingWaitsForTheShowTasksEarlierStepsThenEntersTheShowInItsDance()
		{
			Boot.StartPastFlow();
			GameTaskStateModel tasks = TallenorRoot.GetInstance<GameTaskStateModel>();
			// The task model records Hiphop as the dance, and mission 4 is added before entering.
			tasks.recordDanceType = DanceType.Hiphop;
			tasks.AddNewTaskData(tasks.GetMissonById(4));
			GameMapSceneManager map = EnterMap(TallenorSceneID.Show);
			GameGlobalData global = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.Equal(TallenorSceneID.Map, TapAndWait(map, TallenorSceneID.Show));
			// The popup must show the semester text key and the mini task popup task 4.
			Assert.Equal("txt_show_select_dance_semester", GameObject.Find("MapCheckShowPopup").transform.Find("contentText").GetComponent<Text>().text);
			Assert.Equal(4, UnityEngine.Object.FindObjectOfType<GameTaskMiniPopup>().curTaskData.taskId);
			EngineHost.RunSeconds(4f);

			// Marking the hair salon complete and rechecking the tasks lets the Show tap go
			// through, in the recorded dance.
			global.curCompleteScene = TallenorSceneID.Hairsalon;
			GameTaskManager.Instance.CheckTaskStatus();
			EngineHost.RunSeconds(4f);
			Assert.Equal(TallenorSceneID.Show, TapAndWait(map, TallenorSceneID.Show));
			Assert.Equal(DanceType.Hiphop, global.curEnterDanceType);
			EngineHost.Stop();
		}

		[Fact]
		public void DailyBonusFromTask4GivesTheDaysRewardOncePerDay()
		{
			GameRecordStateModel record = Boot.StartPastFlow();
			GameMapSceneManager map = EnterMap();
			// The bonus body is hidden until task 4 is complete, so the map is entered again after
			// completing it.
			Assert.False(map.dailyBonusUi.transform.Find("m_BodyGo").gameObject.activeSelf);

			TallenorRoot.GetInstance<GameTaskStateModel>().AddCompleteTaskById(4);
			map = EnterMap();
			Assert.True(map.dailyBonusUi.transform.Find("m_BodyGo").gameObject.activeSelf);
			Boot.Tap(map.dailyBonusUi);
			EngineHost.RunFrames(2);
			DailyBonusPopupView popup = UnityEngine.Object.FindObjectOfType<DailyBonusPopupView>();
			Assert.NotNull(popup);
			DailyBonusProgressView[] days = popup.GetComponentsInChildren<DailyBonusProgressView>();
			int xp = record.CurSemesterPoint;
			// Day 2 is tapped first, then day 1 twice: exactly one day-1 reward may be added, and
			// no gift may stay available.
			Boot.Tap(days[1]);
			Boot.Tap(days[0]);
			Boot.Tap(days[0]);
			Assert.Equal(xp + record.dailyRewardItemList[0].count, record.CurSemesterPoint);
			Assert.False(DailyBonusData.Instance.DailyGiftAvailable);

			// Setting the last-gift-day key to 0 lets day 2 pay out, and its count lands in
			// contest tickets.
			record.SetData(DailyBonusData.LastGiftDayKey, 0);
			Boot.Tap(days[1]);
			Assert.Equal(record.dailyRewardItemList[1].count, record.ContestTickets);
			EngineHost.Stop();
		}

		[Fact]
		public void TenTapsSkipTheHandGuideAndEndTheFirstTimeFlow()
		{
			GameRecordStateModel record = Boot.Start();
			new GameObject("Guide").AddComponent<GuideManager>();
			EngineHost.RunFrames(1);
			DownEventSignal down = TallenorRoot.GetInstance<DownEventSignal>();
			// Nine finger-down events must leave the guide running; the tenth ends it, setting
			// CurrentGuideIndex to 100 and marking the first-time flow over.
			for (int i = 0; i < 9; i++)
			{
				down.Dispatch(new FingerDownEvent());
			}
			Assert.False(GuideData.Instance.GuideOver);
			down.Dispatch(new FingerDownEvent());
			Assert.Equal(100, record.GetInt("CurrentGuideIndex"));
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver);
			EngineHost.Stop();
		}
	}
}
