using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using TabTale;
using ZenmeNia;

namespace Game.Tests
{
	public class HairTests
	{
		/// <summary>A point of the tool panel's frame on screen, where each drag starts.</summary>
		private static readonly Vector3 FramePoint = new Vector3(512f, 84f, 0f);

		/// <summary>A step's object on the panel, holding its tool: the icon moves with the finger (its trigger
		/// point on it) and it looks for the tool frame's collider through the scene's UI camera.</summary>
		private static T Step<T>(Transform panel, HairsalonCategory category, Collider frame, Camera uiCamera) where T : HairSalonBaseItem
		{
			GameObject step = Boot.Child(panel.gameObject, category.ToString());
			step.AddComponent<HairsalonCategoryTag>().category = category;
			step.SetActive(false);
			GameObject tool = Boot.Child(step, typeof(T).Name);
			if (typeof(T) == typeof(HairSalonScissorsView))
			{
				GameObject tips = Boot.Child(tool, "tips");
				for (int i = 1; i <= 4; i++)
				{
					Boot.Child(tips, "tip" + i);
				}
			}
			T item = tool.AddComponent<T>();
			Boot.Set(item, "m_DragTrans", tool.transform);
			if (item is HairSalonScissorsView || item is HairSalonCurlerView)
			{
				Boot.Set(item, "m_Collider", frame);
				Boot.Set(item, "m_UICamera", uiCamera);
			}
			return item;
		}

		/// <summary>Enters the salon with its scene scripts (the manager with the role control, the step panel with
		/// each step's tool, the foam patches on the hair, the tool frame and the UI camera, the right panel).</summary>
		private static HairSalonAllItemView EnterSalon()
		{
			HairSalonAllItemView steps = null;
			Boot.Enter(TallenorSceneID.Hairsalon, scene =>
			{
				GameObject root = new GameObject(scene.name);
				GameObject water = Boot.Child(root, "WaterPatches");
				for (int i = 1; i <= 2; i++)
				{
					GameObject patch = Boot.Child(water, "patch" + i);
					patch.transform.position = new Vector3(i * 1.5f - 2.25f, 1.2f, 0f);
					patch.AddComponent<HairsalonWaterItem>().index = i;
				}
				water.AddComponent<HairsalonWaterControl>();
				root.AddComponent<HairSalonRoleControl>();
				root.AddComponent<GameHairSalonScenceManager>();
				steps = root.GetComponentInChildren<HairSalonAllItemView>();

				Camera uiCamera = new GameObject("UICamera") { tag = "UICamera" }.AddComponent<Camera>();
				GameObject frame = Boot.Child(root, "ToolFrame");
				frame.transform.position = uiCamera.ScreenToWorldPoint(FramePoint);
				BoxCollider frameCollider = frame.AddComponent<BoxCollider>();
				frameCollider.size = new Vector3(10.24f, 1.5f, 1f);
				Step<HairSalonScissorsView>(steps.transform, HairsalonCategory.Scissors, frameCollider, uiCamera).m_3DItemName = "hair_scissors";
				Step<HairSalonShampooView>(steps.transform, HairsalonCategory.Shampoo, frameCollider, uiCamera);
				Step<HairSalonShowerView>(steps.transform, HairsalonCategory.Shower, frameCollider, uiCamera);
				Step<HairSalonDirerView>(steps.transform, HairsalonCategory.Direr, frameCollider, uiCamera);
				Boot.Set(Step<HairSalonCurlerView>(steps.transform, HairsalonCategory.Curler, frameCollider, uiCamera), "mats",
					new[] { Resources.Load<Material>("hair_01"), Resources.Load<Material>("hair_02"), Resources.Load<Material>("hair_03") });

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

		/// <summary>A player's drag of the step's tool: pressed and first moved on the tool frame, then moved to each
		/// screen point in turn and held there for the frames given, then let go.</summary>
		private static void Drag(HairSalonAllItemView steps, HairsalonCategory step, int frames, params Vector3[] points)
		{
			HairSalonBaseItem tool = steps.transform.Find(step.ToString()).GetComponentInChildren<HairSalonBaseItem>();
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = EngineHost.PointerPosition = FramePoint;
			tool.OnPointerDown(data);
			tool.OnBeginDrag(data);
			tool.OnDrag(data);
			EngineHost.Frame();
			foreach (Vector3 point in points)
			{
				for (int i = 0; i < frames; i++)
				{
					data.position = EngineHost.PointerPosition = point;
					tool.OnDrag(data);
					EngineHost.Frame();
				}
			}
			tool.OnEndDrag(data);
			tool.OnPointerUp(data);
		}

		private static bool Shown(HairSalonAllItemView steps, HairsalonCategory step)
		{
			return steps.transform.Find(step.ToString()).gameObject.activeSelf;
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
		public void FourCutsShampooShowerDryerAndThreeCurlsMoveTheSalonStepByStepToTheRightPanelWithEachStepsStarsOnce()
		{
			Boot.Start();
			HairSalonAllItemView steps = EnterSalon();
			Assert.True(Shown(steps, HairsalonCategory.Scissors));
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((count, value) => stars++);

			// The hair model's four groups, where the blade's ray meets them.
			Vector3[] groups = new Vector3[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject group = new GameObject("hairgroup" + (i + 1));
				group.transform.position = new Vector3(i - 1.5f, 1.2f, 0f);
				group.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
				groups[i] = Camera.main.WorldToScreenPoint(group.transform.position);
			}
			Drag(steps, HairsalonCategory.Scissors, 1, groups);
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(1, stars);
			Assert.False(Shown(steps, HairsalonCategory.Scissors));
			Assert.True(Shown(steps, HairsalonCategory.Shampoo));

			// Foam is raised on each patch by holding the shampoo there, rinsed off to show the water, then its
			// drops dried.
			HairsalonWaterItem[] items = UnityEngine.Object.FindObjectsOfType<HairsalonWaterItem>();
			Vector3[] patches = Array.ConvertAll(items, patch => CCTool.GetUIToScreenPos(patch.transform.position));
			Drag(steps, HairsalonCategory.Shampoo, 1, patches);
			Assert.DoesNotContain(items, patch => patch.hasShowPao);
			Drag(steps, HairsalonCategory.Shampoo, 12, Array.ConvertAll(items, patch => CCTool.GetUIToScreenPos(patch.transform.position + Vector3.up)));
			Assert.DoesNotContain(items, patch => patch.hasShowPao);
			Drag(steps, HairsalonCategory.Shampoo, 12, patches);
			EngineHost.RunSeconds(2f);
			Assert.True(Shown(steps, HairsalonCategory.Shower));
			Drag(steps, HairsalonCategory.Shower, 12, patches);
			EngineHost.RunSeconds(2f);
			Assert.True(Shown(steps, HairsalonCategory.Direr));
			Assert.All(items, patch => Assert.Equal(1f, patch.m_water.color.a));
			Drag(steps, HairsalonCategory.Direr, 30, patches);
			EngineHost.RunSeconds(2f);
			Assert.False(Shown(steps, HairsalonCategory.Direr));
			Assert.True(Shown(steps, HairsalonCategory.Curler));

			// One curl in each of the three zones, then the oil steamer's turn; the right panel lists the styles.
			foreach (float x in new[] { -0.1f, 0f, 0.1f })
			{
				Drag(steps, HairsalonCategory.Curler, 1, Camera.main.WorldToScreenPoint(new Vector3(x, 1.2f, 0f)));
				EngineHost.RunSeconds(1.5f);
			}
			EngineHost.RunSeconds(6f);
			Assert.Equal(5, stars);
			Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<HairSalonItemButton>());
			EngineHost.Stop();
		}
	}
}
