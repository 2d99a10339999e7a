/*
 * Drives the Club scene end to end. Each test boots the game, enters the Club with the scene
 * file's scripts added by hand, taps dress and action buttons, advances engine time, and then
 * checks the save record or the signals heard. EnterClub follows Boot.Start in every test, and
 * every test ends with EngineHost.Stop.
 */
using UnityEngine;
using Xunit;
using TabTale;
using ZenmeNia;

namespace Game.Tests
{
	public class ClubTests
	{
		/// <summary>Enters the Club with its scene scripts: the manager, the action buttons (two per
		/// action, as the scene lays them out), the coin dropper and the gold score bar.</summary>
		private static void EnterClub()
		{
			// The place callback runs on the first scene load after EnterScene, so the scripts go
			// into the Club scene before its objects wake.
			Boot.Enter(TallenorSceneID.Club, scene =>
			{
				GameObject ui = new GameObject("ClubUI");
				ui.AddComponent<GameClubUIControl>();
				for (int i = 0; i < 10; i++)
				{
					// Casting i % 5 covers the statuses 0 to 4 twice, giving two buttons per
					// status. Each child's name takes the status name from its eighth character
					// on.
					ClubActionStatus status = (ClubActionStatus)(i % 5);
					Boot.Set(Boot.Child(ui, "Club_" + status.ToString().Substring(7)).AddComponent<GameClubActionButton>(), "m_ActionStatus", status);
				}
				Boot.AddStarBar();
				new GameObject("Club").AddComponent<GameClubSceneManage>();
			});
			// Two seconds of engine time pass before the first tap.
			EngineHost.RunSeconds(2f);
		}

		private static GameClubDressButton DressButton(string name)
		{
			return GameObject.Find(name).GetComponent<GameClubDressButton>();
		}

		[Fact]
		public void ActionsFillTheBarsAndCompletingGivesTheClubXP()
		{
			GameRecordStateModel record = Boot.Start();
			int xpBefore = record.CurSemesterPoint;
			EnterClub();
			Boot.Tap(DressButton("ClubDressItem_01"));
			EngineHost.RunSeconds(0.3f);
			Boot.Tap(GameObject.Find("ClubDressDone").GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(12f);

			GoldScoreBarView bar = Object.FindObjectOfType<GoldScoreBarView>();
			// The loop taps until the bar is full. The cap of 80 rounds ensures that a bar which
			// never fills ends the loop and fails the assertion below, rather than hanging the
			// test.
			for (int taps = 0; taps < 80 && bar.value < GoldScoreBarView.MaxValue; taps++)
			{
				foreach (GameClubActionButton button in Object.FindObjectsOfType<GameClubActionButton>())
				{
					// Only a button at full scale whose fill is not running is tapped. The break
					// keeps it to one tap per round before time advances.
					if (button.transform.localScale == Vector3.one && !button.IsFillAmount())
					{
						Boot.Tap(button);
						break;
					}
				}
				EngineHost.RunSeconds(1.5f);
			}
			EngineHost.RunSeconds(3f);

			int clubXP = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_Club;
			Assert.Equal(GoldScoreBarView.MaxValue, bar.value);
			Assert.True(clubXP > 0);
			// The record must rise by exactly the Club XP from the design data, so the reward is
			// paid once.
			Assert.Equal(xpBefore + clubXP, record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void RVOutfitIsRefusedUntilAVideoIsWatched()
		{
			Boot.Start();
			EnterClub();
			GameClubDressButton button = DressButton("ClubDressItem_02");
			GameClubItemBtnClickSignal picked = TallenorRoot.GetInstance<GameClubItemBtnClickSignal>();
			GameClubDressItemData pick = null;
			picked.AddListener(data => pick = data);
			RequestRewardedAdsSignal videoRequest = TallenorRoot.GetInstance<RequestRewardedAdsSignal>();
			int requests = 0;
			videoRequest.AddListener(data => requests++);

			Boot.Tap(button);
			EngineHost.RunSeconds(0.3f);
			// The first tap on the video outfit asks for one video and picks nothing.
			Assert.Equal(1, requests);
			Assert.Null(pick);

			// This listener answers each later video request with a success result that carries
			// the request's data, as a watched video would. The counting listener stays attached.
			videoRequest.AddListener(data => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, data));
			Boot.Tap(button);
			EngineHost.RunSeconds(0.3f);
			Assert.Equal(ClubDressItemID.ClubDressItem_02, pick.id);
			EngineHost.Stop();
		}

		[Fact]
		public void AllItemsOwnerPicksAnRVOutfitWithoutAVideo()
		{
			Boot.Start();
			EnterClub();
			GameClubDressItemData pick = null;
			TallenorRoot.GetInstance<GameClubItemBtnClickSignal>().AddListener(data => pick = data);
			int requests = 0;
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(data => requests++);

			// With the all-items purchase marked, item 04 is picked directly and no video is
			// requested.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.AllItems);
			Boot.Tap(DressButton("ClubDressItem_04"));
			EngineHost.RunSeconds(0.3f);
			Assert.Equal(0, requests);
			Assert.Equal(ClubDressItemID.ClubDressItem_04, pick.id);
			EngineHost.Stop();
		}
	}
}
