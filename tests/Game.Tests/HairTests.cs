using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TabTale;
using ZenmeNia;

namespace Game.Tests
{
	public class HairTests
	{
		private static GameObject Tag(Transform parent, HairsalonCategory category, bool active)
		{
			GameObject step = new GameObject(category.ToString());
			step.transform.SetParent(parent, false);
			step.AddComponent<HairsalonCategoryTag>().category = category;
			step.SetActive(active);
			return step;
		}

		/// <summary>Enters the salon with its scene scripts (the manager with the role control, the step panel and
		/// the objects of the first two steps).</summary>
		private static HairSalonAllItemView EnterSalon()
		{
			HairSalonAllItemView steps = null;
			Action<Scene, LoadSceneMode> place = null;
			place = (scene, mode) =>
			{
				SceneManager.sceneLoaded -= place;
				GameObject root = new GameObject(scene.name);
				root.AddComponent<HairSalonRoleControl>();
				root.AddComponent<GameHairSalonScenceManager>();
				steps = root.GetComponentInChildren<HairSalonAllItemView>();
				Tag(steps.transform, HairsalonCategory.Scissors, false);
				Tag(steps.transform, HairsalonCategory.Shampoo, false);
				GameObject rightPanel = new GameObject("RightPanel");
				rightPanel.transform.SetParent(root.transform, false);
				GameObject scroll = new GameObject("m_ItemScroll");
				scroll.transform.SetParent(rightPanel.transform, false);
				scroll.AddComponent<TallenorScrollControl>();
				foreach (HairsalonCategory category in new[] { HairsalonCategory.HairDress, HairsalonCategory.HairColor, HairsalonCategory.HairColorAuto })
				{
					GameObject tab = new GameObject(category.ToString());
					tab.transform.SetParent(rightPanel.transform, false);
					tab.AddComponent<Image>();
					tab.AddComponent<HairSalonCategoryButton>().category = category;
				}
				steps.m_RightUIControl = rightPanel.AddComponent<HairSalonUIControl>();
			};
			SceneManager.sceneLoaded += place;
			TallenorMainController.EnterScene(TallenorSceneID.Hairsalon);
			EngineHost.RunSeconds(1.5f);
			return steps;
		}

		private static void Tap(Component button)
		{
			button.GetComponent<TallenorUINormalButton>().OnPointerClick(new PointerEventData(EventSystem.current));
		}

		private static string WornHair()
		{
			return TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.Dress.GetDressIdsByCategory("hair")[0];
		}

		[Fact]
		public void OnTheRightPanelAStyleAndASprayColourChangeTheHairButLockedOnesAreRefused()
		{
			Boot.Start();
			TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.Dress.AddDressItem("hair_005_001");
			HairSalonAllItemView steps = EnterSalon();
			// What the curler sends once its three zones are done: the right panel opens.
			TallenorRoot.GetInstance<HairSalonToNextStepSignal>().Dispatch(HairsalonCategory.Curler);
			EngineHost.RunSeconds(2f);
			HairSalonItemButton[] styles = UnityEngine.Object.FindObjectsOfType<HairSalonItemButton>();
			Tap(Array.Find(styles, b => b.texture_index == 3));
			EngineHost.RunSeconds(0.5f);
			Assert.Equal("hair_003_001", WornHair());

			Tap(Array.Find(styles, b => b.texture_index == 2));
			EngineHost.RunSeconds(0.5f);
			Assert.Equal("hair_003_001", WornHair());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameMiniStorePopup>());
			TallenorRoot.GetInstance<BackButtonService>().HandleBackButtonPress();
			EngineHost.RunSeconds(1f);

			Tap(steps.m_RightUIControl.transform.Find("HairColorAuto"));
			EngineHost.RunSeconds(1f);
			HairSalonColorAutoButton spray = Array.Find(UnityEngine.Object.FindObjectsOfType<HairSalonColorAutoButton>(), b => b.selfPropertyLockType != TallenorLockType.IAP && b.texture_index != TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos.hairColorIndex);
			Tap(spray);
			EngineHost.RunSeconds(1f);
			Assert.Equal(spray.texture_index, TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos.hairColorIndex);

			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<HairSalonColorAutoButton>(), b => b.selfPropertyLockType == TallenorLockType.IAP));
			EngineHost.RunSeconds(1f);
			Assert.Equal(spray.texture_index, TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos.hairColorIndex);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameMiniStorePopup>());
			EngineHost.Stop();
		}

		[Fact]
		public void FinishingTheScissorsStepMovesToShampooAndGivesItsStarsOnce()
		{
			Boot.Start();
			HairSalonAllItemView steps = EnterSalon();
			Assert.True(steps.transform.Find("Scissors").gameObject.activeSelf);
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((count, value) => stars++);

			// What the scissors send once the fourth hair group is cut; a late repeat must change nothing.
			HairSalonToNextStepSignal toNextStep = TallenorRoot.GetInstance<HairSalonToNextStepSignal>();
			toNextStep.Dispatch(HairsalonCategory.Scissors);
			toNextStep.Dispatch(HairsalonCategory.Scissors);
			EngineHost.RunSeconds(1.5f);

			Assert.Equal(1, stars);
			Assert.False(steps.transform.Find("Scissors").gameObject.activeSelf);
			Assert.True(steps.transform.Find("Shampoo").gameObject.activeSelf);
			EngineHost.Stop();
		}
	}
}
