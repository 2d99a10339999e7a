/*
 * Checks that game state survives a restart on the same data folder, while a start on a new folder
 * begins from defaults. Each test boots on a folder from Boot.NewDataFolder and changes state. It
 * then stops the engine with EngineHost.Stop and boots again on the same folder to read the values
 * back. Every Start is paired with a Stop before the next Start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void SkipStoryOnTheCoverPageIsKeptByTheNextStartAndANewFolderStartsFresh()
		{
			string folder = Boot.NewDataFolder();
			// The folder is kept in a local so that the later Start reads what this run wrote.
			Boot.Start(folder);
			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			new GameObject("CoverPage").AddComponent<GameCoverSceneManage>();
			TallenorUINormalButton skipStory = new GameObject("SkipStory").AddComponent<TallenorUINormalButton>();
			// Frames run before the tap so that the newly added cover manager and button have
			// started.
			EngineHost.RunFrames(5);
			Boot.Tap(skipStory);
			EngineHost.Stop();

			// On the second start, flow step 100 and the flow-over flag come back, and the session
			// count reads 2, so each start on a kept folder adds one session.
			Assert.Equal(100, Boot.Start(folder).FlowStep);
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver);
			Assert.Equal(2, TallenorRoot.GetInstance<TallenorGlobalRecordModel>().SessionNumber);
			EngineHost.Stop();

			// A start without the kept folder finds none of it: flow step 0 and session 1.
			Assert.Equal(0, Boot.Start().FlowStep);
			Assert.Equal(1, TallenorRoot.GetInstance<TallenorGlobalRecordModel>().SessionNumber);
			EngineHost.Stop();
		}

		[Fact]
		public void MinutesPlayedAddUpOverRuns()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			// The model is fetched before time runs. The next start expects a play time above
			// 0.04, a low bound for three seconds counted in minutes (3 s is 0.05 min).
			TallenorRoot.GetInstance<TallenorGlobalRecordModel>();
			EngineHost.RunSeconds(3f);
			EngineHost.Stop();

			Boot.Start(folder);
			Assert.True(TallenorRoot.GetInstance<TallenorGlobalRecordModel>().GameDuration > 0.04f);
			EngineHost.Stop();
		}

		[Fact]
		public void RecordAndLooksKeepValuesOfEveryKindThroughARestart()
		{
			string folder = Boot.NewDataFolder();
			GameRecordStateModel record = Boot.Start(folder);
			// The values set here cover one case of each kind the record holds: a float, a class
			// level, a DateTime, an enum, a keyed entry and a list of objects.
			record.danceHiphopProgress = 0.25f;
			record.SetDanceTypeLevel(DanceType.Jazz, 2);
			record.rankTime = new DateTime(2026, 1, 2, 3, 4, 5);
			record.LastShowDanceType = DanceType.Latin;
			record.SetData("IntroEnterKey", 0);
			DailyRewardItemData reward = new DailyRewardItemData();
			reward.type = DailyRewardType.Ticket;
			reward.sceneId = TallenorSceneID.Makeup;
			record.dailyRewardItemList.Add(reward);
			// The record and the role model are saved by separate calls, and both calls come
			// before Stop.
			record.SaveState();
			GameRoleStateModel roles = TallenorRoot.GetInstance<GameRoleStateModel>();
			roles.selectRoleDB.roleID = GameRoleID.Mary;
			roles.PublicSave();
			EngineHost.Stop();

			record = Boot.Start(folder);
			Assert.Equal(0.25f, record.danceHiphopProgress);
			// Setting Jazz to level 2 reads back as status 1 for Jazz class 1, while an unset
			// Latin class 0 gives -1.
			Assert.Equal(1, record.GetClassStatus(DanceType.Jazz, 1));
			Assert.Equal(-1, record.GetClassStatus(DanceType.Latin, 0));
			Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), record.rankTime);
			Assert.Equal(DanceType.Latin, record.LastShowDanceType);
			Assert.True(record.HasKey("IntroEnterKey"));
			Assert.Equal(DailyRewardType.Ticket, record.dailyRewardItemList[0].type);
			Assert.Equal(TallenorSceneID.Makeup, record.dailyRewardItemList[0].sceneId);
			Assert.Equal(GameRoleID.Mary, TallenorRoot.GetInstance<GameRoleStateModel>().selectRoleDB.roleID);
			EngineHost.Stop();
		}

		[Fact]
		public void AnUnreadableSaveStartsFreshAndIsWrittenAnew()
		{
			string folder = Boot.NewDataFolder();
			Directory.CreateDirectory(folder);
			// Writes a save that is cut off after its first key, so it is not valid JSON.
			File.WriteAllText(Path.Combine(folder, "GameRecordState.json"), "{\"flowStep\":");
			GameRecordStateModel record = Boot.Start(folder);
			// The broken save gives the default flow step 0 instead of failing the start.
			Assert.Equal(0, record.FlowStep);
			// No explicit save call follows, yet the next start reads 2, so setting the value
			// writes a new file over the broken one.
			record.ContestTickets = 2;
			EngineHost.Stop();

			Assert.Equal(2, Boot.Start(folder).ContestTickets);
			EngineHost.Stop();
		}
	}
}
