/*
 * Drives the ballet dress-up through taps on its item and category buttons, then checks what the
 * current role wears, what is refused, what survives a restart and what the gold score bar does.
 * Each test starts the game through Boot and enters the scene with EnterDressup. It then taps
 * buttons by object name with Tap and reads the worn set through the Dress property. Each test
 * ends with EngineHost.Stop. The persistence test reuses one data folder across two starts.
 */
using UnityEngine;
using TabTale;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class DressupTests
	{
		/// <summary>Enters the ballet dress-up with its scene scripts: the manager with its panel, the
		/// coin dropper and the gold score bar.</summary>
		private static void EnterDressup()
		{
			// The callback places the star bar and a root object holding the UI control and the
			// scene manager once the scene is entered.
			Boot.Enter(TallenorSceneID.DressupBallet, scene =>
			{
				Boot.AddStarBar();
				GameObject root = new GameObject("DressupBallet");
				root.AddComponent<TallenorDressupUIControl>();
				root.AddComponent<GameDressupSceneManage>();
			});
			// One second of engine time lets the scene's start-up run before any tap.
			EngineHost.RunSeconds(1f);
		}

		private static void Tap(string name)
		{
			// GameObject.Find returns null for an unknown name, so a misspelt item fails here with
			// a NullReferenceException rather than at an assert. The 0.2 s run lets the tap take
			// effect.
			Boot.Tap(GameObject.Find(name).GetComponent<TallenorUINormalButton>());
			EngineHost.RunSeconds(0.2f);
		}

		private static TallenorRoleDress Dress
		{
			// Read again on each use, so after a restart it reflects the role loaded from the data
			// folder.
			get { return TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.Dress; }
		}

		[Fact]
		public void ChosenItemsAreWornAndTheOutfitComesBackOnTheNextStart()
		{
			// One fresh folder for both starts lets the second start load what the first one
			// saved.
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			EnterDressup();

			Tap("ballet_leotards_001_001");
			Tap("skirts");
			Tap("ballet_skirts_001_001");
			Assert.True(Dress.ItemIsDressed("ballet_leotards_001_001"));
			Assert.True(Dress.ItemIsDressed("ballet_skirts_001_001"));

			// The host is stopped and started again on the same folder, and the outfit is checked
			// without re-entering the dress-up.
			EngineHost.Stop();
			Boot.Start(folder);
			Assert.True(Dress.ItemIsDressed("ballet_leotards_001_001"));
			Assert.True(Dress.ItemIsDressed("ballet_skirts_001_001"));
			EngineHost.Stop();
		}

		[Fact]
		public void TheBalletSuitBringsItsBottomAndTights()
		{
			Boot.Start();
			EnterDressup();

			Tap("suittop");
			Tap("ballet_suittop_001_001");

			Assert.True(Dress.ItemIsDressed("ballet_suitbottom_001_001"));
			Assert.True(Dress.ItemIsDressed("ballet_suittight_001_001"));
			EngineHost.Stop();
		}

		[Fact]
		public void LockedItemsAreRefusedUntilBoughtWatchedOrTheirSemesterAndDailyRewardsAreFree()
		{
			// The skirt is added to the daily-reward list on the record that Start returns, before
			// the scene is entered.
			Boot.Start().dailyRewardDuMuList.Add("ballet_skirts_003_001");
			EnterDressup();

			// Locked items are tried first: leotard 003 must leave the mini store on the all-items
			// page, and leotard 004 must raise the semester request popup, with neither worn.
			Tap("ballet_leotards_003_001");
			Assert.False(Dress.ItemIsDressed("ballet_leotards_003_001"));
			Assert.Equal(TallenorStoreID.AllItems, MiniStoreManager.MiniStoreID);

			Tap("ballet_leotards_004_001");
			Assert.False(Dress.ItemIsDressed("ballet_leotards_004_001"));
			Assert.NotNull(GameObject.Find("RequestSemesterPopup"));

			// Every rewarded-ad request is answered at once with a success result for the same ad,
			// so leotard 002 is granted without a real ad.
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(ad => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, ad));
			Tap("ballet_leotards_002_001");
			Assert.True(Dress.ItemIsDressed("ballet_leotards_002_001"));

			Tap("skirts");
			Tap("ballet_skirts_003_001");
			Assert.True(Dress.ItemIsDressed("ballet_skirts_003_001"));

			Tap("leotards");
			// The pack is marked bought and one frame is run before retrying 003, so the only
			// change from the earlier refusal is the purchase.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.BalletPack);
			EngineHost.RunFrames(1);
			Tap("ballet_leotards_003_001");
			Assert.True(Dress.ItemIsDressed("ballet_leotards_003_001"));
			EngineHost.Stop();
		}

		[Fact]
		public void OnlyTheFirstUseOfAnItemDropsStarsAndAFullBarCompletesTheSceneWithItsXPAndTheFirstTimeGoesOnToTheMap()
		{
			GameRecordStateModel record = Boot.Start();
			// Flow step 4 is set before entering; at the end the test expects step 5 and the Map.
			record.FlowStep = 4;
			// The expected XP gain comes from the episode plan data, and the starting semester
			// points are captured before any tap.
			int xp = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_MU_DU_Hair;
			int semesterPoints = record.CurSemesterPoint;
			EnterDressup();
			Boot.AddCameras();
			GoldScoreBarView bar = Object.FindObjectOfType<GoldScoreBarView>();

			Tap("ballet_leotards_001_001");
			// The same item is tapped three times; after the wait the bar must read exactly 35.
			Tap("ballet_leotards_001_001");
			Tap("ballet_leotards_001_001");
			EngineHost.RunSeconds(3f);
			Assert.Equal(35, bar.value);

			Tap("skirts");
			Tap("ballet_skirts_001_001");
			Tap("tights");
			Tap("ballet_tights_001_001");
			EngineHost.RunSeconds(5f);

			// A full bar must add the XP once, leave one star, show no finish-star view and move
			// straight on to the Map with the flow step advanced.
			Assert.Equal(GoldScoreBarView.MaxValue, bar.value);
			Assert.Equal(semesterPoints + xp, record.CurSemesterPoint);
			Assert.Equal(1, record.currentStar);
			Assert.Null(Object.FindObjectOfType<GameFinishedStarView>());
			Assert.Equal(5, record.FlowStep);
			Assert.Equal(TallenorSceneID.Map, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}
	}
}
