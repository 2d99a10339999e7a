/*
 * Builds the clinic and the spa by hand and drives their tools through the pointer handlers. Enter
 * dresses the role in a hair item and adds the scene manager. For the clinic, PlaceTool and
 * PlaceXRay pair each tool with a patient spot that has a collider, and Use holds the dragged tool
 * over that spot. EnterSpa marks the spa bought and builds the step bar and the tool tray. Choose,
 * Rub and Touch then work the tray's tools, while the tests follow SpaNextSignal, the nozzle,
 * stars and semester XP. Each test starts with Boot.Start and ends with EngineHost.Stop.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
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
				// Any extra scripts go on the same "UI" child; every call here passes none, so
				// only the manager is added.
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
			// Every drag in these tests turns world positions into screen points through the UI
			// camera, not Camera.main.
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
			// The x-ray spot has the Perspective id but, unlike the spots from PlaceTool, no wound
			// object.
			wound.AddComponent<ClinicSickItemView>().itemId = GameClinicItemId.Perspective;

			GameObject tool = new GameObject("XRay");
			GameObject copy = Boot.Child(tool, "m_DragTrans");
			Boot.Child(copy, "target");
			Boot.Child(Boot.Child(copy, "fractures"), "Fracture1");
			Boot.Child(Boot.Child(copy, "colliders"), "Collider1");
			GameObject canvas = Boot.Child(Boot.Child(copy, "popups"), "BoneGame1");
			// The bone game starts hidden; its Place target sits 2 units right of the wound, and
			// the piece is given that target.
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
			// The tool's itemID is set to the same id as its spot.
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
			// Each tool starts 3 units below its spot, so Use drags it upward onto the spot.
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
			// Every event is built anew by PointerAt, so each screen point follows the UI camera
			// at that moment.
			tool.OnPointerDown(PointerAt(tool.transform.position));
			tool.OnBeginDrag(PointerAt(tool.transform.position));
			// Fifteen drag events over the spot, each followed by one frame, before letting go.
			for (int i = 0; i < 15; i++)
			{
				tool.OnDrag(PointerAt(spot));
				EngineHost.Frame();
			}
			tool.OnEndDrag(PointerAt(spot));
			tool.OnPointerUp(PointerAt(spot));
			EngineHost.RunSeconds(3f);
		}

		/// <summary>Enters the bought spa with what its scene holds: the manager, the step bar with a button for
		/// each step (named after it), the tools' tray (the plant, which slides up to show) with its hidden
		/// nozzle, and the bottom anchor that the cucumber tray goes in.</summary>
		private static SpaPlantControl EnterSpa()
		{
			// The spa product is marked bought before entering, unlike the clinic lock test, which
			// starts without its product.
			TallenorStoreControl.MarkPurchasedForTest(TallenorStoreID.Spa);
			SpaPlantControl plants = null;
			Boot.Enter(TallenorSceneID.Spa, scene =>
			{
				GameObject root = new GameObject(scene.name);
				root.AddComponent<SpaSceneManager>();
				GameObject ui = Boot.Child(root, "UI");
				SpaCategoryControl bar = ui.AddComponent<SpaCategoryControl>();
				List<SpaCategory> steps = Boot.Get<List<SpaCategory>>(bar, "m_Categories");
				// The bar's own category list decides the buttons: one Button for each category,
				// in the same order, named after the category plus "Step", which is the name
				// Choose looks up.
				Boot.Set(bar, "m_Buttons", steps.ConvertAll(step => Boot.Child(ui, step + "Step").AddComponent<Button>()).ToArray());
				GameObject plant = Boot.Child(ui, "Plant");
				// Unity defers Awake on an inactive object until it is activated, so the plant's
				// start-up runs with the 300-pixel upward show offset already set.
				plant.SetActive(false);
				plants = plant.AddComponent<SpaPlantControl>();
				Boot.Set(plants, "m_ShowOffset", new Vector3(0f, 300f, 0f));
				plant.SetActive(true);
				// The nozzle starts hidden; the test expects it to appear once a step's work is
				// done.
				plants.nozzle.gameObject.SetActive(false);
				// The anchor is a bare object at the scene root, found later by this name to check
				// where the cucumber tray goes.
				new GameObject("Anchor_Bottom_Tray");
			});
			EngineHost.RunSeconds(1.5f);
			return plants;
		}

		/// <summary>Taps the step's button on the step bar; the tray brings that step's tools.</summary>
		private static void Choose(SpaCategory step)
		{
			// GameObject.Find only sees active objects, so the step's button must be active.
			GameObject.Find(step + "Step").GetComponent<Button>().onClick.Invoke();
			EngineHost.RunSeconds(1f);
		}

		/// <summary>The tool of that type in the tray that the step bar's choice brought.</summary>
		private static T Tool<T>(SpaPlantControl plants) where T : Component
		{
			// Returns the first component of T under the tray, or null when the chosen step
			// brought none.
			return plants.m_Plant.GetComponentInChildren<T>();
		}

		/// <summary>Presses the tool and rubs it over the face row by row, a frame for each point, feeding the
		/// step the face point (texture coordinate) that the finger's ray would hit on the missing head mesh;
		/// then lets go.</summary>
		private static void Rub(SpaDragButton tool)
		{
			// CheckHitOverPos is a non-public instance method reached by reflection; if the tool's
			// type does not give it, GetMethod returns null and the Invoke below throws.
			MethodInfo hit = tool.GetType().GetMethod("CheckHitOverPos", BindingFlags.NonPublic | BindingFlags.Instance);
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = EngineHost.PointerPosition;
			tool.OnPointerDown(data);
			tool.OnBeginDrag(data);
			// u from 6 to 14 and v from 6 to 15, times 0.05, cover 90 points from (0.30, 0.30) to
			// (0.70, 0.75); for example u = 10, v = 12 gives uv (0.5, 0.6) and the screen point
			// (0.5·width, 0.6·height).
			for (int v = 6; v <= 15; v++)
			{
				for (int u = 6; u <= 14; u++)
				{
					Vector2 uv = new Vector2(u, v) * 0.05f;
					data.position = new Vector2(uv.x * Screen.width, uv.y * Screen.height);
					EngineHost.PointerPosition = data.position;
					tool.OnDrag(data);
					// The face point is fed right after OnDrag, one point per frame.
					hit.Invoke(tool, new object[] { uv });
					EngineHost.Frame();
				}
			}
			tool.OnEndDrag(data);
			tool.OnPointerUp(data);
			EngineHost.RunSeconds(1f);
		}

		/// <summary>Presses the cucumber slice or the nose strip, drags it to the screen point and lets go.</summary>
		private static void Touch(Component tool, Vector2 position)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = position;
			// The casts set which handlers a tool must have: pointer down, drag and pointer up are
			// required and throw InvalidCastException if missing, while begin and end drag are
			// called only when present.
			EngineHost.PointerPosition = position;
			((IPointerDownHandler)tool).OnPointerDown(data);
			(tool as IBeginDragHandler)?.OnBeginDrag(data);
			((IDragHandler)tool).OnDrag(data);
			// One frame passes between the drag and the release.
			EngineHost.Frame();
			(tool as IEndDragHandler)?.OnEndDrag(data);
			((IPointerUpHandler)tool).OnPointerUp(data);
			EngineHost.RunSeconds(1f);
		}

		[Fact]
		public void SpaStepsMoveOnThroughTheTraysToolsAndTheNozzleAndTheConcealerCompletesTheSpaOnce()
		{
			GameRecordStateModel record = Boot.Start();
			// The expected semester points once the spa is complete: the current amount plus the
			// Doctor/SPA progression amount.
			int xp = record.CurSemesterPoint + TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.m_LevelProgressionXP_Doctor_SPA;
			int stars = record.currentStar;
			SpaPlantControl plants = EnterSpa();
			Boot.AddCameras();
			List<SpaCategory> done = new List<SpaCategory>();
			TallenorRoot.GetInstance<SpaNextSignal>().AddListener(done.Add);

			Choose(SpaCategory.Cleanser);
			Rub(Tool<SpaCleanserButton>(plants));
			// A full cleanser rub shows the nozzle, but only the tap on it sends SpaNextSignal and
			// moves the step to Mask.
			Assert.True(plants.nozzle.gameObject.activeSelf);
			Assert.Empty(done);
			Boot.Tap(plants.nozzle);
			EngineHost.RunSeconds(1f);
			Assert.Equal(new[] { SpaCategory.Cleanser }, done);
			Assert.Equal(SpaCategory.Mask, plants.m_CurCategory);

			SpaPasteButton[] cucumbers = plants.m_Plant.GetComponentsInChildren<SpaPasteButton>();
			// In the Mask step the tray's SpaCleanserButton is rubbed again before the cucumber
			// slices are placed.
			Rub(Tool<SpaCleanserButton>(plants));
			Transform anchor = GameObject.Find("Anchor_Bottom_Tray").transform;
			Touch(cucumbers[0], new Vector2(400f, 500f));
			// With one slice placed the anchor stays empty; the second slice brings a SpaTrayView
			// under it while the nozzle stays hidden.
			Assert.Equal(0, anchor.childCount);
			Touch(cucumbers[1], new Vector2(600f, 500f));
			Assert.NotNull(anchor.GetComponentInChildren<SpaTrayView>());
			Assert.False(plants.nozzle.gameObject.activeSelf);
			// Each slice is dragged down to (512, 100) and destroyed; Unity's overloaded == makes
			// a destroyed object compare equal to null, which the next check relies on.
			Array.ForEach(cucumbers, slice => Touch(slice, new Vector2(512f, 100f)));
			Assert.All(cucumbers, slice => Assert.True(slice == null));
			Assert.True(plants.nozzle.gameObject.activeSelf);
			Boot.Tap(plants.nozzle);
			EngineHost.RunSeconds(1f);
			Assert.Equal(new[] { SpaCategory.Cleanser, SpaCategory.Mask }, done);
			Assert.Equal(SpaCategory.Nosestrip, plants.m_CurCategory);

			SpaNosestripButton strip = Tool<SpaNosestripButton>(plants);
			Image bar = Boot.Get<Image>(strip, "m_ProcessImage");
			Touch(strip, new Vector2(512f, 500f));
			Assert.True(bar.transform.parent.gameObject.activeSelf);
			// Right after placement the strip's progress bar is shown and partly filled. Two
			// seconds later it is full, and dragging stays off until the strip is pulled down to y
			// = 100.
			Assert.InRange(bar.fillAmount, 0.01f, 0.99f);
			EngineHost.RunSeconds(2f);
			Assert.Equal(1f, bar.fillAmount);
			Assert.False(plants.nozzle.gameObject.activeSelf);
			Assert.False(SpaData.Instance.canDrag);
			Touch(strip, new Vector2(512f, 100f));
			Assert.True(SpaData.Instance.canDrag);
			Assert.True(plants.nozzle.gameObject.activeSelf);
			Boot.Tap(plants.nozzle);
			EngineHost.RunSeconds(1f);
			Assert.Equal(SpaCategory.Pimple, plants.m_CurCategory);
			// After the nose strip the step is Pimple, and no star has been added to the record
			// yet.
			Assert.Equal(stars, record.currentStar);

			// The step bar jumps from Pimple to Concealer. Two rubs finish the spa: Concealer is
			// sent, the XP and exactly one star are added, and no GameFinishedStarView is shown.
			Choose(SpaCategory.Concealer);
			SpaConcealerButton concealer = Tool<SpaConcealerButton>(plants);
			Rub(concealer);
			Rub(concealer);
			EngineHost.RunSeconds(2f);
			Assert.Equal(new[] { SpaCategory.Cleanser, SpaCategory.Mask, SpaCategory.Nosestrip, SpaCategory.Concealer }, done);
			Assert.Equal(xp, record.CurSemesterPoint);
			Assert.Equal(stars + 1, record.currentStar);
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameFinishedStarView>());
			EngineHost.Stop();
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
					// Every id except Perspective gets a spot 3 units right of the previous one,
					// starting at x = -9 in enum order; the x-ray's spot is apart, at x = -12.
					Vector3 spot = new Vector3(3f * tools.Count - 9f, 2f, 0f);
					tools.Add(new KeyValuePair<ClinicItemView, Vector3>(PlaceTool(id, spot), spot));
				}
			}
			EngineHost.RunFrames(2);
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((count, value) => stars++);

			Use(xRay, xRaySpot);
			PointerEventData bone = PointerAt(piece.targetTrans.position);
			// The bone piece is dragged to a point offset by (85, -85) screen pixels from the
			// screen point of its Place target.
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
			// Eight stars are expected, one per tool. The progression XP must be above zero, so
			// the XP check cannot pass with nothing added.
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
