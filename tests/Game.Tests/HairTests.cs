using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TabTale;
using ZenmeNia;

namespace Game.Tests
{
	public class HairTests
	{
		private static void Tag(Transform parent, HairsalonCategory category, bool active)
		{
			GameObject step = Boot.Child(parent.gameObject, category.ToString());
			step.AddComponent<HairsalonCategoryTag>().category = category;
			step.SetActive(active);
		}

		/// <summary>Enters the salon with its scene scripts (the manager with the role control, the step panel and
		/// the objects of the first two steps).</summary>
		private static HairSalonAllItemView EnterSalon()
		{
			HairSalonAllItemView steps = null;
			Boot.Enter(TallenorSceneID.Hairsalon, scene =>
			{
				GameObject root = new GameObject(scene.name);
				root.AddComponent<HairSalonRoleControl>();
				root.AddComponent<GameHairSalonScenceManager>();
				steps = root.GetComponentInChildren<HairSalonAllItemView>();
				Tag(steps.transform, HairsalonCategory.Scissors, false);
				Tag(steps.transform, HairsalonCategory.Shampoo, false);
				GameObject rightPanel = Boot.Child(root, "RightPanel");
				Boot.Child(rightPanel, "m_ItemScroll").AddComponent<TallenorScrollControl>();
				foreach (HairsalonCategory category in new[] { HairsalonCategory.HairDress, HairsalonCategory.HairColor, HairsalonCategory.HairColorAuto })
				{
					GameObject tab = Boot.Child(rightPanel, category.ToString());
					tab.AddComponent<Image>();
					tab.AddComponent<HairSalonCategoryButton>().category = category;
				}
				steps.m_RightUIControl = rightPanel.AddComponent<HairSalonUIControl>();
			});
			EngineHost.RunSeconds(1.5f);
			return steps;
		}

		private static void Tap(Component button)
		{
			Boot.Tap(button.GetComponent<TallenorUINormalButton>());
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
