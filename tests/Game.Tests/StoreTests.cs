/*
 * Checks the purchase paths: the mini store, IAP-locked class buttons, the A/B variant products
 * and rewarded-video unlocks. Purchases made through the store fail in these runs, and a test
 * makes a product bought with TallenorStoreControl.MarkPurchasedForTest. The tests then check that
 * item locks, popups and scene locks follow. ListenForPurchaseResult returns a one-slot array that
 * the purchase-done signal fills.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class StoreTests
	{
		/// <summary>Opens a product's mini store as an item or scene lock does and runs its start.</summary>
		private static GameMiniStorePopup OpenMiniStore(TallenorStoreID storeID)
		{
			TallenorMainController.Instance.ShowMiniStorePopup(storeID, TallenorMiniStoreOpenType.ItemClickMiniStore);
			// Three frames let the popup start before it is looked up; the lookup gives null if no
			// popup opened.
			EngineHost.RunFrames(3);
			return Object.FindObjectOfType<GameMiniStorePopup>();
		}

		private static PurchaseIAPResult[] ListenForPurchaseResult()
		{
			// A one-slot array lets the listener store the last result where the test can read it;
			// the slot stays null until a result arrives.
			PurchaseIAPResult[] last = new PurchaseIAPResult[1];
			TallenorRoot.GetInstance<IAPPurchaseDoneSignal>().AddListener(r => last[0] = r);
			return last;
		}

		[Fact]
		public void BuyingInTheSpaMiniStoreIsRefusedUntilATestMarksSpaBought()
		{
			Boot.Start();
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			PurchaseIAPResult[] result = ListenForPurchaseResult();
			GameMiniStorePopup popup = OpenMiniStore(TallenorStoreID.Spa);
			Assert.Equal(TallenorStoreID.Spa, MiniStoreManager.MiniStoreID);

			TallenorStoreItemButton item = popup.storeItemsParent.GetComponentInChildren<TallenorStoreItemButton>();
			// Taps both a store item and the no-ads button. The store's purchase fails, and
			// neither product ends up bought.
			Boot.Tap(item);
			GameNoadsButton noAds = new GameObject("NoAds").AddComponent<GameNoadsButton>();
			Boot.Tap(noAds);
			EngineHost.RunSeconds(1f);
			Assert.Equal(PurchaseIAPResultCode.Failed, result[0].result);
			Assert.False(globalData.IsPurchased(item.StoreID));
			Assert.False(globalData.IsPurchased(TallenorStoreID.NoAds));
			Assert.True(globalData.IsSceneLock(TallenorSceneID.Spa));
			// A destroyed Unity object compares equal to null, so this check shows the popup is
			// still open, and the later check shows it has closed.
			Assert.True(popup != null);

			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa);
			EngineHost.RunSeconds(1f);
			Assert.False(globalData.IsSceneLock(TallenorSceneID.Spa));
			Assert.True(popup == null);
			EngineHost.Stop();
		}

		[Fact]
		public void IapLockedClassOpensItsPackStoreAndUnlocksOnceThePackIsBought()
		{
			Boot.Start();
			GameObject classItem = new GameObject("JazzClass");
			// The object is built inactive so that the class button, its text and its lock child
			// are all in place before it wakes.
			classItem.SetActive(false);
			GameTaskNormalClassBtn classButton = classItem.AddComponent<GameTaskNormalClassBtn>();
			classButton.selfDanceType = DanceType.Jazz;
			new GameObject("Text").AddComponent<Text>().transform.SetParent(classItem.transform);
			GameButtonStateControl lockControl = new GameObject("Lock").AddComponent<GameButtonStateControl>();
			lockControl.transform.SetParent(classItem.transform);
			classItem.SetActive(true);
			EngineHost.RunFrames(1);

			Boot.Tap(classButton);
			EngineHost.RunFrames(1);
			// The Jazz class is locked, and tapping it opens the mini store for the JazzPack
			// product.
			Assert.True(lockControl.IsLocked);
			Assert.Equal(TallenorStoreID.JazzPack, MiniStoreManager.MiniStoreID);
			Assert.NotNull(Object.FindObjectOfType<GameMiniStorePopup>());

			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.JazzPack);
			// The lock lifts as soon as the pack is marked as bought; the disabled image is gone
			// within 1.5 seconds.
			Assert.False(lockControl.IsLocked);
			EngineHost.RunSeconds(1.5f);
			Assert.False(classButton.disableImage.gameObject.activeSelf);
			EngineHost.Stop();
		}

		[Fact]
		public void UnderTheBGroupLocksNeedTheVariantProductAndDancePacksGetTheBStore()
		{
			Boot.Start();
			// Sets the B test group through PlayerPrefs after the start. The lock and store checks
			// that follow read the B products.
			PlayerPrefs.SetInt("curABTestKey", (int)ABTestType.BTest);
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa);
			// Under B, marking Spa as bought leaves the scene locked, and only Spa_B lifts the
			// lock.
			Assert.True(globalData.IsSceneLock(TallenorSceneID.Spa));
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa_B);
			Assert.False(globalData.IsSceneLock(TallenorSceneID.Spa));

			GameMiniStorePopup popup = OpenMiniStore(TallenorStoreID.HipHopPack);
			// A dance pack opens the B popup, and the store ID becomes the pack's B product.
			Assert.Equal("MiniStorePopup_B", popup.name);
			Assert.Equal(TallenorStoreID.HipHopPack_B, MiniStoreManager.MiniStoreID);
			EngineHost.Stop();
		}

		[Fact]
		public void RewardedVideoUnlockLastsUntilClearRvReleaseOrTheNextStart()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			TallenorLockableItemData itemData = new TallenorLockableItemData();
			itemData.itemId = "dress_top_07";
			itemData.lockType = TallenorLockType.RV;
			itemData.storeProductId = TallenorStoreID.AllItems;
			GameButtonStateControl lockControl = new GameObject("Item").AddComponent<GameButtonStateControl>();
			lockControl.InitState(itemData, TallenorRoot.GetInstance<TallenorDressStateModel>());
			bool used = false;
			lockControl.OnReleased = () => used = true;

			// Nothing answers the ad request yet, so Work does not release the item and the label
			// shows GetFree.
			lockControl.Work();
			Assert.False(used);
			Assert.Equal(TallenorLockableStateControl.LabelState.GetFree, lockControl.CurLabelState);

			// Answers each rewarded-ad request at once with success, so the next Work releases the
			// item.
			TallenorRoot.GetInstance<RequestRewardedAdsSignal>().AddListener(ad => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, ad));
			lockControl.Work();
			Assert.True(used);
			Assert.False(lockControl.IsLocked);

			// Clearing RV releases locks the item again, and one more Work releases it again.
			TallenorRoot.GetInstance<GameGlobalData>().ClearRvRelease();
			Assert.True(lockControl.IsLocked);

			lockControl.Work();
			Assert.False(lockControl.IsLocked);
			EngineHost.Stop();
			Boot.Start(folder);
			// The RV release is not kept across starts: a new start on the same folder finds the
			// item not released.
			Assert.False(TallenorRoot.GetInstance<TallenorDressStateModel>().IsReleased(itemData.itemId));
			EngineHost.Stop();
		}
	}
}
