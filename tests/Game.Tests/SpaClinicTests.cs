using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class SpaClinicTests
	{
		/// <summary>Enters the scene as a player who has shaped her role (she wears hair), with the scene's
		/// scripts: its manager and the scripts below it.</summary>
		private static void Enter(TallenorSceneID sceneID, Type manager, params Type[] below)
		{
			TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.Dress.AddDressItem("hair_001_001");
			Boot.Enter(sceneID, scene =>
			{
				GameObject root = new GameObject(scene.name);
				root.AddComponent(manager);
				GameObject child = Boot.Child(root, "UI");
				Array.ForEach(below, script => child.AddComponent(script));
			});
			EngineHost.RunSeconds(1.5f);
		}

		[Fact]
		public void ClinicShowsItsLockUntilTheDoctorProductIsBought()
		{
			Boot.Start();
			Enter(TallenorSceneID.Clinic, typeof(ClinicSceneManager));
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Game.GameSceneLockManager>());
			Assert.Equal(TallenorStoreID.Doctor, Game.SceneLockManager.OpenMiniStoreID);

			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Doctor);
			EngineHost.RunSeconds(1.5f);
			Assert.Null(UnityEngine.Object.FindObjectOfType<Game.GameSceneLockManager>());
			Assert.Equal(TallenorSceneID.Clinic, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			EngineHost.Stop();
		}

		private static PointerEventData PointerAt(Vector3 worldPosition)
		{
			PointerEventData pointer = new PointerEventData(EventSystem.current);
			pointer.position = TallenorMainController.UICamera.WorldToScreenPoint(worldPosition);
			return pointer;
		}

		/// <summary>The x-ray tool as the clinic scene holds it: its drag copy (with the x-ray machine, one
		/// fracture and its bone game of one piece), and the patient's spot it treats.</summary>
		private static ClinicItemView PlaceXRay(Vector3 woundPosition, out ClinicPieceDragItemView piece)
		{
			GameObject wound = new GameObject("XRayWound");
			wound.transform.position = woundPosition;
			wound.AddComponent<BoxCollider>();
			wound.AddComponent<ClinicSickItemView>().itemId = GameClinicItemId.Perspective;

			GameObject tool = new GameObject("XRay");
			GameObject copy = Boot.Child(tool, "m_DragTrans");
			Boot.Child(copy, "target");
			Boot.Child(Boot.Child(copy, "fractures"), "Fracture1");
			Boot.Child(Boot.Child(copy, "colliders"), "Collider1");
			GameObject canvas = Boot.Child(Boot.Child(copy, "popups"), "BoneGame1");
			canvas.SetActive(false);
			canvas.AddComponent<Canvas>().worldCamera = TallenorMainController.UICamera;
			canvas.AddComponent<BoneGamePopup>();
			GameObject place = Boot.Child(canvas, "Place");
			place.transform.position = woundPosition + new Vector3(2f, 0f, 0f);
			place.AddComponent<Image>();
			place.AddComponent<BoxCollider>();
			piece = Boot.Child(canvas, "Bone").AddComponent<ClinicPieceDragItemView>();
			piece.targetTrans = place.transform;
			copy.AddComponent<TallenorTweenScale>();
			copy.AddComponent<StethoscopeDragControl>();
			tool.AddComponent<Image>();
			ClinicItemView xRay = tool.AddComponent<ClinicItemView>();
			Boot.Set(xRay, "itemID", GameClinicItemId.Perspective);
			return xRay;
		}

		/// <summary>A tool of the clinic scene with its drag copy, and the spot of the patient it treats (the
		/// spray and the cotton wipe a wound off that spot).</summary>
		private static ClinicItemView PlaceTool(GameClinicItemId id, Vector3 woundPosition)
		{
			GameObject wound = new GameObject(id + "Wound");
			wound.transform.position = woundPosition;
			wound.AddComponent<BoxCollider>();
			ClinicSickItemView sick = wound.AddComponent<ClinicSickItemView>();
			sick.itemId = id;
			sick.woundObj = Boot.Child(wound, "wound");
			sick.woundObj.AddComponent<MeshRenderer>();

			GameObject tool = new GameObject(id.ToString());
			tool.transform.position = woundPosition + new Vector3(0f, -3f, 0f);
			GameObject copy = Boot.Child(tool, "m_DragTrans");
			copy.AddComponent<Image>();
			Boot.Child(copy, "target");
			tool.AddComponent<Image>();
			ClinicItemView item = tool.AddComponent<ClinicItemView>();
			Boot.Set(item, "itemID", id);
			return item;
		}

		/// <summary>Presses the tool, drags it onto the spot and holds it there until the spot is treated, lets go and
		/// waits for the patient's reaction.</summary>
		private static void Use(ClinicItemView tool, Vector3 spot)
		{
			tool.OnPointerDown(PointerAt(tool.transform.position));
			tool.OnBeginDrag(PointerAt(tool.transform.position));
			for (int i = 0; i < 15; i++)
			{
				tool.OnDrag(PointerAt(spot));
				EngineHost.Frame();
			}
			tool.OnEndDrag(PointerAt(spot));
			tool.OnPointerUp(PointerAt(spot));
			EngineHost.RunSeconds(3f);
		}

		[Fact]
		public void UsingAllEightToolsCompletesTheClinicWithItsXP()
		{
			GameRecordStateModel record = Boot.Start();
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Doctor);
			int xpBefore = record.CurSemesterPoint;
			Enter(TallenorSceneID.Clinic, typeof(ClinicSceneManager));
			Boot.AddStarBar();
			Boot.AddCameras();
			ClinicPieceDragItemView piece;
			Vector3 xRaySpot = new Vector3(-12f, 2f, 0f);
			ClinicItemView xRay = PlaceXRay(xRaySpot, out piece);
			List<KeyValuePair<ClinicItemView, Vector3>> tools = new List<KeyValuePair<ClinicItemView, Vector3>>();
			foreach (GameClinicItemId id in (GameClinicItemId[])Enum.GetValues(typeof(GameClinicItemId)))
			{
				if (id != GameClinicItemId.Perspective)
				{
					Vector3 spot = new Vector3(3f * tools.Count - 9f, 2f, 0f);
					tools.Add(new KeyValuePair<ClinicItemView, Vector3>(PlaceTool(id, spot), spot));
				}
			}
			EngineHost.RunFrames(2);
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((count, value) => stars++);

			Use(xRay, xRaySpot);
			PointerEventData bone = PointerAt(piece.targetTrans.position);
			bone.position += new Vector2(85f, -85f);
			piece.OnBeginDrag(bone);
			piece.OnDrag(bone);
			EngineHost.RunSeconds(1f);
			foreach (KeyValuePair<ClinicItemView, Vector3> tool in tools)
			{
				Use(tool.Key, tool.Value);
			}
			EngineHost.RunSeconds(6f);

			Assert.True(TallenorRoot.GetInstance<TallenorClinicData>().isAllComplete);
			Assert.Equal(8, stars);
			int xp = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_Doctor_SPA;
			Assert.True(xp > 0);
			Assert.Equal(xpBefore + xp, record.CurSemesterPoint);
			EngineHost.Stop();
		}

		[Fact]
		public void EachClinicToolGivesItsStarsOnceAndTheEighthCompletesTheTreatment()
		{
			Boot.Start();
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Doctor);
			Enter(TallenorSceneID.Clinic, typeof(ClinicSceneManager));
			TallenorClinicData clinicData = TallenorRoot.GetInstance<TallenorClinicData>();
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((count, value) => stars++);

			GameClinicItemId[] tools = (GameClinicItemId[])Enum.GetValues(typeof(GameClinicItemId));
			foreach (GameClinicItemId tool in tools)
			{
				Assert.False(clinicData.isAllComplete);
				clinicData.SetClinicItemState(tool, true);
				clinicData.SetClinicItemState(tool, true);
			}
			Assert.Equal(tools.Length, stars);
			Assert.True(clinicData.isAllComplete);
			EngineHost.Stop();
		}
	}
}
