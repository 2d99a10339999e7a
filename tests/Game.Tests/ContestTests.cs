/*
 * Tests the Contest scene: the style choice against the ticket count, the result step's win and
 * loss payouts, saving a performance as a video, the emoji chat, and the My Videos list.
 * EnterContest loads the scene and adds its manager. EnterContestForTheResult then fills the
 * arrays and objects that the result step reads, through FillSlots and Boot.Get. Values set on the
 * save record before entering (tickets, FirstContest, semester, stars) decide which branch each
 * test reaches. Results are read back from the record and from models fetched through
 * TallenorRoot.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class ContestTests
	{
		private static ContestSceneManager EnterContest()
		{
			TallenorMainController.EnterScene(TallenorSceneID.Contest);
			// Unlike Boot.Enter, the manager is added after EnterScene returns, not from a
			// sceneLoaded callback. Two seconds then pass before the caller goes on.
			ContestSceneManager manager = new GameObject("Contest").AddComponent<ContestSceneManager>();
			EngineHost.RunSeconds(2f);
			return manager;
		}

		/// <summary>The contest, with what the scene file holds for the result step: the score view's three
		/// categories (style, skill, performance), the emoji places over the dancers (which follow them by name),
		/// the emoji button's image and the task list.</summary>
		private static void EnterContestForTheResult()
		{
			ContestSceneManager manager = EnterContest();
			// Boot.Get finds the private field by name through the base types. It returns null
			// when no such field exists, so a renamed field fails here with a null reference.
			FillSlots(Boot.Get<Component>(manager, "m_ContestRankView"));
			FillSlots(Boot.Get<Component>(manager, "m_EmojiPanelControl"));
			Boot.Get<GameObject>(manager, "m_EmojiShowButton").AddComponent<Image>();
			manager.taskUiParent.AddComponent<GameTaskManager>();
		}

		/// <summary>Three slots in each empty array of a scene script.</summary>
		private static void FillSlots(Component script)
		{
			// The search covers public and non-public instance fields of the script's own type.
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Array old = f.GetValue(script) as Array;
				// Only arrays that exist but are empty, with elements deriving from
				// UnityEngine.Object, are filled. Null arrays, fields that are not arrays, arrays
				// already holding values and arrays of plain types are left as they are.
				if (old == null || old.Length > 0 || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
				{
					continue;
				}
				Type element = f.FieldType.GetElementType();
				Array slots = Array.CreateInstance(element, 3);
				for (int i = 0; i < 3; i++)
				{
					GameObject go = new GameObject(f.Name + i);
					// Each slot object is parented under the script, so the scene hierarchy holds
					// it.
					go.transform.SetParent(script.transform);
					if (element == typeof(Transform))
					{
						// A Transform slot gets GameFollowName on its object before its transform
						// is stored.
						go.AddComponent<GameFollowName>();
					}
					// A GameObject slot takes the object itself and a Transform slot takes its
					// transform. Any other element type gets a new component of that type. For
					// example, an empty Text[] field named m_X receives m_X0, m_X1 and m_X2, each
					// holding a Text.
					slots.SetValue(element == typeof(GameObject) ? (object)go : element == typeof(Transform) ? (object)go.transform : go.AddComponent(element), i);
				}
				f.SetValue(script, slots);
			}
		}

		[Fact]
		public void StyleChoiceWithoutTicketsAsksForATicket()
		{
			GameRecordStateModel record = Boot.Start();
			// With zero tickets, the ballet tap takes the path that asks for a ticket.
			record.ContestTickets = 0;
			EnterContest();
			DanceTypeButton ballet = new GameObject("BalletButton").AddComponent<DanceTypeButton>();
			ballet.m_DanceType = DanceType.Ballet;
			EngineHost.RunFrames(2);

			string log = Boot.Log(() =>
			{
				Boot.Tap(ballet);
				EngineHost.RunFrames(2);
			});

			// The exact log line is the analytics event this path sends, so both the event name
			// and the impression text are checked.
			Assert.Contains("Flurry event: Video_NOT_Available_Impression {Impression: BattleArena_BalletDancestyleRequestTickets}", log);

			// The step must not advance to DesignDance and no ticket may be taken.
			Assert.NotEqual(ContestStep.DesignDance, TallenorRoot.GetInstance<ContestData>().curDanceStep);
			Assert.Equal(0, record.ContestTickets);
			System.Collections.Generic.List<string> asked = new System.Collections.Generic.List<string>();
			TallenorRoot.GetInstance<StoreClickSignal>().AddListener(asked.Add);
			// The popup's mini-store button should send Close and then UnlimitedTickets on the
			// store click signal, and the popup should be gone a second later.
			Boot.Tap(GameObject.Find("RequestTicketsPopupNoRV").transform.Find("RequestMiniStore").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(1f);
			Assert.Equal(new[] { "Close", "UnlimitedTickets" }, asked);
			Assert.Null(GameObject.Find("RequestTicketsPopupNoRV"));
			EngineHost.Stop();
		}

		[Fact]
		public void StyleChoiceSpendsATicketAfterTheFirstContestAndNeedsTheStylesMoves()
		{
			GameRecordStateModel record = Boot.Start();
			// Three tickets and FirstContest off put the choice on the path that spends tickets.
			record.ContestTickets = 3;
			record.FirstContest = false;
			EnterContest();
			DanceTypeButton challenge = new GameObject("ChallengeButton").AddComponent<DanceTypeButton>();
			challenge.m_DanceType = DanceType.Challenge;
			DanceTypeButton ballet = new GameObject("BalletButton").AddComponent<DanceTypeButton>();
			ballet.m_DanceType = DanceType.Ballet;
			EngineHost.RunFrames(2);

			// Challenge opens the moves popup with that style's text key and spends no ticket.
			Boot.Tap(challenge);
			EngineHost.RunFrames(2);
			Assert.Equal("txt_battle_select_dance_Challenge", GameObject.Find("RequestChallengeMovesPopup").transform.Find("contentText").GetComponent<Text>().text);
			Assert.Equal(3, record.ContestTickets);

			// Ballet then costs one ticket (3 to 2), moves the step to DesignDance and records
			// Ballet as the contest style.
			Boot.Tap(ballet);
			EngineHost.RunFrames(2);
			Assert.Equal(2, record.ContestTickets);
			Assert.Equal(ContestStep.DesignDance, TallenorRoot.GetInstance<ContestData>().curDanceStep);
			Assert.Equal(DanceType.Ballet, TallenorRoot.GetInstance<GameGlobalData>().curContestDanceType);
			EngineHost.Stop();
		}

		[Fact]
		public void FirstContestIsWonAndAddsAFanAndTheWonXPThenEndsOnTheMap()
		{
			GameRecordStateModel record = Boot.Start();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();
			int fans = record.CharacterFans;
			int xp = record.CurSemesterPoint;
			// Two stars are set so that the test can see them cleared to zero once the contest
			// ends on the Map.
			record.currentStar = 2;
			EnterContestForTheResult();

			// Dispatching ShowFinalScore goes straight to the result step, and 18 seconds of
			// engine time let it play out. Fans are checked before the popup is closed.
			TallenorRoot.GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.ShowFinalScore);
			EngineHost.RunSeconds(18f);
			Assert.True(TallenorRoot.GetInstance<GameGlobalData>().playerWin);
			Assert.Equal(fans + 1, record.CharacterFans);

			// XP, FirstContest, the scene and the stars are checked only after closing the rank
			// popup and running eight more seconds.
			UnityEngine.Object.FindObjectOfType<RankPopupControl>().CloseBtnClick();
			EngineHost.RunSeconds(8f);
			Assert.Equal(xp + gld.m_EpisodePlanData.m_LevelProgressionXP_Contest_Won, record.CurSemesterPoint);
			Assert.False(record.FirstContest);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			Assert.Equal(0, record.currentStar);
			EngineHost.Stop();
		}

		[Fact]
		public void ForcedScoreBelowTheOpponentRangeLosesWithTheLostXP()
		{
			GameRecordStateModel record = Boot.Start();
			GameGLDData gld = TallenorRoot.GetInstance<GameGLDData>();
			record.FirstContest = false;
			// Semester 5 selects the battle score row CurSemester - 1 = 4, which the forced score
			// is compared against below.
			record.CurSemester = 5;
			int fans = record.CharacterFans;
			int xp = record.CurSemesterPoint;
			EnterContestForTheResult();
			DanceDebugPopup debug = new GameObject("DanceDebugPopup").AddComponent<DanceDebugPopup>();
			debug.selectScoreToggles = new Toggle[4];
			for (int i = 0; i < 4; i++)
			{
				debug.selectScoreToggles[i] = new GameObject("Score" + i).AddComponent<Toggle>();
				// Each toggle gets a child Text object named Label.
				new GameObject("Label").AddComponent<Text>().transform.SetParent(debug.selectScoreToggles[i].transform);
			}
			EngineHost.RunFrames(2);
			// Turning on the first toggle forces final score 0. The assertion confirms it is below
			// that row's minimum opponent total, so the loss does not depend on chance.
			debug.selectScoreToggles[0].isOn = true;
			Assert.True(debug.finalScores[0] < gld.scoresData.GetBattleScore(record.CurSemester - 1).minOpponentTotalScore);

			TallenorRoot.GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.ShowFinalScore);
			EngineHost.RunSeconds(18f);
			Assert.False(TallenorRoot.GetInstance<GameGlobalData>().playerWin);
			// A loss leaves the fan count unchanged, unlike the win above.
			Assert.Equal(fans, record.CharacterFans);

			UnityEngine.Object.FindObjectOfType<RankPopupControl>().CloseBtnClick();
			EngineHost.RunSeconds(8f);
			Assert.Equal(xp + gld.m_EpisodePlanData.m_LevelProgressionXP_Contest_Lost, record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void SavedVideoReadsBackWithItsOutfitMovesAndEffects()
		{
			Boot.Start();
			EnterContest();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			// The second Ballet move and one effect at 2.5 s are chosen so the saved JSON can be
			// checked field by field.
			GameSkillsData move = globalData.GetSkillItemList(DanceType.Ballet)[1];
			globalData.AddSelectSkill(move);
			globalData.CurPlayerEffectData = new System.Collections.Generic.List<GameSceneEffectData> { new GameSceneEffectData(2.5f, "stage_effect_003") };
			System.Collections.Generic.List<string> outfit = TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.Dress.GetAllDressIds();

			TallenorRoot.GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.SaveVideo);
			EngineHost.RunSeconds(1f);

			GameVideoRecordModel videos = TallenorRoot.GetInstance<GameVideoRecordModel>();
			Assert.Single(videos.MyRecordVideoList);
			// The list stores JSON strings. LitJson reads the single entry back into GameVideoData
			// for the checks.
			GameVideoData video = LitJson.JsonMapper.ToObject<GameVideoData>(videos.MyRecordVideoList[0]);
			Assert.Equal(TallenorSceneID.Contest, video.m_SceneId);
			Assert.True(video.m_NewVideo);
			Assert.Equal(outfit, video.m_CurCharacterData.m_CurPlayerDressData);
			Assert.Equal(move.m_Index, Assert.Single(video.m_CurSceneData.m_CurPlayerSkillData).m_Index);
			GameSceneEffectData effect = Assert.Single(video.m_CurSceneData.m_CurPlayerEffectData);
			Assert.Equal("stage_effect_003", effect.m_Prefab);
			Assert.Equal(2.5f, effect.m_Time);
			EngineHost.Stop();
		}

		[Fact]
		public void SentEmojiShowsInTheChatAndTheOpponentAnswersFromItsReplies()
		{
			Boot.Start();
			ContestSceneManager manager = EnterContest();
			EmojiPanelControl panel = Boot.Get<EmojiPanelControl>(manager, "m_EmojiPanelControl");
			// What the play step sets up before the battle: chat-column emojis and the rival's avatar.
			ContestData contestData = TallenorRoot.GetInstance<ContestData>();
			contestData.playEmojiCreateType = EmojiCreateType.PlayerEmojiInPanel;
			contestData.battlerEmojiCreateType = EmojiCreateType.BattlerEmojiInPanel;
			contestData.battlerAvatarTex = contestData.playerAvatarTex;
			EmojiButton button = panel.textemojiParent.GetComponentsInChildren<EmojiButton>()[0];
			Emoji sent = TallenorRoot.GetInstance<EmojiData>().TextEmoji[0];

			Boot.Tap(button);
			EngineHost.RunFrames(2);
			EmojiShowControl[] chat = panel.m_EmojiParentInPanel.GetComponentsInChildren<EmojiShowControl>();
			// Assert.Same requires the chat item to hold this exact Emoji instance, not an equal
			// copy.
			Assert.Same(sent, Boot.Get<Emoji>(Assert.Single(chat), "m_Data"));

			// After 0.6 s a second chat item must hold one of the sent emoji's opponentDatas.
			EngineHost.RunSeconds(0.6f);
			chat = panel.m_EmojiParentInPanel.GetComponentsInChildren<EmojiShowControl>();
			Assert.Equal(2, chat.Length);
			Assert.Contains(Boot.Get<Emoji>(chat[1], "m_Data"), sent.opponentDatas);
			EngineHost.Stop();
		}

		[Fact]
		public void MyVideosListsNewVideosWithLikesGrownHidesAppleMusicOnesOfflineAndReplaysFromTheJson()
		{
			Boot.Start();
			EnterContest();
			GameVideoRecordModel videos = TallenorRoot.GetInstance<GameVideoRecordModel>();
			GameVideoData plain = TallenorRoot.GetInstance<GameGlobalData>().RandomVideoData(false, DanceType.Jazz, "Plain");
			plain.m_NewVideo = true;
			// The likes base is LikesBase(20, 10, a time 16.1 hours ago), and the list is expected
			// to show 40 for it.
			plain.likeBase = new LikesBase(20, 10, DateTime.Now.AddHours(-16.1).ToString("yyyy-MM-dd HH:mm:ss"));
			plain.m_CurSceneData.m_havePickedSong = false;
			// The JSON round trip yields a separate object, so changing its song fields leaves
			// plain untouched.
			GameVideoData appleMusic = LitJson.JsonMapper.ToObject<GameVideoData>(LitJson.JsonMapper.ToJson(plain));
			appleMusic.m_CurSceneData.m_havePickedSong = true;
			// The copy is marked as using a picked song. The single item asserted below shows it
			// is left out of the list.
			appleMusic.m_CurSceneData.m_PickedSongInfo = TabTale.MusicSongInfo.Create("1000000002", true);
			videos.AddMyRankVideo(LitJson.JsonMapper.ToJson(plain));
			videos.AddMyRankVideo(LitJson.JsonMapper.ToJson(appleMusic));

			TallenorMainController.ShowPopup("Map_Video");
			EngineHost.RunSeconds(1f);

			GameMyVideoItemView item = Assert.Single(UnityEngine.Object.FindObjectsOfType<GameMyVideoItemView>());
			Assert.Equal("Highlight NO.0", item.name);
			GameObject newFlag = Boot.Get<GameObject>(item, "m_NewImage");
			Assert.True(newFlag.activeSelf);
			Assert.Equal("40", item.transform.Find("m_FansTxt").GetComponentInChildren<Text>().text);

			// PlayVideo must clear the new flag both on screen and in the saved JSON.
			item.PlayVideo();
			Assert.False(newFlag.activeSelf);
			Assert.False(LitJson.JsonMapper.ToObject<GameVideoData>(videos.MyRecordVideoList[0]).m_NewVideo);

			EngineHost.RunSeconds(2f);
			ContestRecordVideoManager replay = UnityEngine.Object.FindObjectOfType<ContestRecordVideoManager>();
			TallenorRoleEntity dancer = Boot.Get<TallenorRoleEntity>(replay, "playerRole");
			// xUnit's Subset checks that the second set lies within the first. Every saved dress
			// ID must be worn by the replayed dancer, who may wear more.
			Assert.Subset(new System.Collections.Generic.HashSet<string>(dancer.Dress.GetAllDressIds()), new System.Collections.Generic.HashSet<string>(plain.m_CurCharacterData.m_CurPlayerDressData));
			EngineHost.Stop();
		}
	}
}
