/*
 * Builds the nail salon and the cover shoot by hand: OpenNailSalon and OpenCoverShoot add each
 * scene's module to TallenorMainController, create the objects their managers look for and wait
 * for setup. Tests that drop items onto nails call AddHandBones before OpenNailSalon, so the
 * finger bones exist when the salon looks them up. DragOnto and OpenCategoryAndFind drive the UI
 * the way a finger would. The tests then check video unlocks that last only for the session, saved
 * and deleted photo files, fan and star rewards, and which nail slots change.
 */
using System;
using System.IO;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	/// <summary>
	/// The nail salon and the cover shoot have no scene ID: nothing in the program enters them. The
	/// tests set each up as the framework would (its module added) with the scene's scripts in place.
	/// </summary>
	public class NailTests
	{
		/// <summary>
		/// The pattern unlocked by a video in the first test; its key is used both as the button's
		/// name and as the id asked of TallenorDressStateModel.
		/// </summary>
		private const string RvPatternKey = "Nail Salon_Pattern_002";

		private static void OpenNailSalon()
		{
			TallenorMainController.Instance.AddModule<NailSceneModule>();
			GameObject root = new GameObject("NailSalon");
			root.AddComponent<NailUIControl>();
			Boot.Child(root, "Guide").AddComponent<NailGuideControl>();
			root.AddComponent<NailSceneManager>();
			EngineHost.RunSeconds(3f);
		}

		/// <summary>The cover shoot's scene: the manager with its camera (a place for each shot) and its
		/// three shot views; the role model has the bones the camera looks at.</summary>
		private static void OpenCoverShoot()
		{
			TallenorMainController.Instance.AddModule<TallenorCoverShootModule>();
			Transform role = TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.transform;
			// Only the presence of these bones under the role matters; they keep their default
			// positions.
			foreach (string bone in new[] { "Bone_bottom_005(mirrored)001", "Bip001 Spine1", "Bip001 Neck" })
			{
				Boot.Child(role.gameObject, bone);
			}
			GameObject root = new GameObject("CoverShoot");
			CoverShootCameraControl camera = root.AddComponent<CoverShootCameraControl>();
			foreach (string places in new[] { "m_CameraPos", "m_CameraAngel" })
			{
				// Both camera members get three zero vectors, one entry per shot, so every shot is
				// taken from the same place and angle.
				Boot.Set(camera, places, new Vector3[3]);
			}
			// One shot view per CoverPhotoID value, named after it, holding that ID and a child
			// particle effect.
			foreach (CoverPhotoID id in Enum.GetValues(typeof(CoverPhotoID)))
			{
				GameObject view = Boot.Child(root, id.ToString());
				Boot.Set(view.AddComponent<CoverShootPhotoView>(), "m_PhotoID", id);
				Boot.Child(view, "Effect").AddComponent<ParticleSystem>();
			}
			root.AddComponent<CoverShootSceneManager>();
			EngineHost.RunSeconds(3f);
		}

		/// <summary>The bones of the role's hand model that the salon finds by path: the nail bone at the tip
		/// of each left-hand finger, side by side in front of the camera.</summary>
		private static void AddHandBones()
		{
			// {0} is the finger index 0 to 4 and {1} its one-based nail number; for i = 2 the path
			// ends "Bip001 L Finger2/Bip001 L Finger21/Bip001 L Finger22/nail_03".
			const string finger = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger{0}/Bip001 L Finger{0}1/Bip001 L Finger{0}2/nail_0{1}";
			for (int i = 0; i < 5; i++)
			{
				Transform bone = TallenorRoot.GetInstance<TallenorRoleControl>().CurRole.transform;
				foreach (string name in string.Format(finger, i, i + 1).Split('/'))
				{
					// Parts of the path that already exist are reused, so the shared arm bones are
					// made once and each finger adds only its own branch.
					bone = bone.Find(name) ?? Boot.Child(bone.gameObject, name).transform;
				}
				// The five nails sit 0.5 apart at x = -1, -0.5, 0, 0.5 and 1, with y 1 and z 1.
				bone.position = new Vector3(0.5f * i - 1f, 1f, 1f);
			}
		}

		/// <summary>A player's drag of the item: pressed, lifted out of the list upwards, moved frame by frame
		/// onto the nail (where it shows on screen as the camera moves) and dropped there.</summary>
		private static void DragOnto(NailItemButton item, Transform nail)
		{
			PointerEventData pointer = new PointerEventData(EventSystem.current);
			pointer.position = TallenorMainController.UICamera.WorldToScreenPoint(item.transform.position);
			// The path begins 20 pixels above the button's screen point, as if the finger has
			// already lifted it.
			Vector3 start = pointer.position + new Vector2(0f, 20f);
			item.OnPointerDown(pointer);
			item.OnBeginDrag(pointer);
			// i / 30 for i = 0 to 30 gives 31 points that include both ends, so the last drag
			// event lands exactly on the nail's screen point.
			for (int i = 0; i <= 30; i++)
			{
				// The host's pointer and the event data are both moved, so either one reports the
				// same point.
				EngineHost.PointerPosition = Vector3.Lerp(start, Camera.main.WorldToScreenPoint(nail.position), i / 30f);
				pointer.position = EngineHost.PointerPosition;
				item.OnDrag(pointer);
				EngineHost.Frame();
			}
			item.OnEndDrag(pointer);
			item.OnPointerUp(pointer);
			EngineHost.RunSeconds(1f);
		}

		private static NailItemButton OpenCategoryAndFind(NailCategory category, string key)
		{
			// The category is opened first; the three-second wait lets its item list fill before
			// the search, and null is returned when no button has the key as its name.
			Boot.Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<NailCategoryButton>(), b => b.category == category));
			EngineHost.RunSeconds(3f);
			return Array.Find(UnityEngine.Object.FindObjectsOfType<NailItemButton>(), b => b.name == key);
		}

		private static bool IsLocked(NailItemButton button)
		{
			// The lock state is read from the first GameButtonStateControl under the button.
			return button.GetComponentInChildren<GameButtonStateControl>().IsLocked;
		}

		[Fact]
		public void RvPatternUnlocksAfterAWatchedVideoForThisSessionOnly()
		{
			string dataFolder = Boot.NewDataFolder();
			Boot.Start(dataFolder);
			OpenNailSalon();
			NailItemButton pattern = OpenCategoryAndFind(NailCategory.Pattern, RvPatternKey);
			RequestRewardedAdsSignal videoRequest = TallenorRoot.GetInstance<RequestRewardedAdsSignal>();
			int requests = 0;
			videoRequest.AddListener(data => requests++);

			Boot.Tap(pattern);
			Assert.Equal(1, requests);
			Assert.True(IsLocked(pattern));

			// The counting listener stays, so this second request is counted as well; what matters
			// here is the success result it sends back.
			videoRequest.AddListener(data => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, data));
			Boot.Tap(pattern);
			Assert.False(IsLocked(pattern));
			Assert.True(TallenorRoot.GetInstance<TallenorDressStateModel>().IsReleased(RvPatternKey));
			EngineHost.Stop();

			Boot.Start(dataFolder);
			OpenNailSalon();
			Assert.True(IsLocked(OpenCategoryAndFind(NailCategory.Pattern, RvPatternKey)));
			EngineHost.Stop();
		}

		[Fact]
		public void TakePhotoOpensThePopupAndSaveReportsSuccess()
		{
			Boot.Start();
			OpenNailSalon();
			string photo = null;
			// Only the path from the save signal is kept; the onSaved callback is not invoked by
			// the test.
			TallenorRoot.GetInstance<SaveImageSignal>().AddListener((path, onSaved) => photo = path);

			Boot.Press("TakePhoto");
			EngineHost.RunSeconds(2f);
			TakePhotoPopup popup = UnityEngine.Object.FindObjectOfType<TakePhotoPopup>();
			Assert.Equal(Vector3.one, popup.transform.localScale);

			Boot.Press("Save");
			EngineHost.RunSeconds(1f);
			// Saving must leave a file with the same name under persistentDataPath/Photos, and the
			// popup's scale must go from one to zero.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Photos", Path.GetFileName(photo))));
			Assert.Equal(Vector3.zero, popup.transform.localScale);
			EngineHost.Stop();
		}

		[Fact]
		public void CoverShootTakesThreeShotsSavesThePickedOneAndDeletesTheOthers()
		{
			Boot.Start();
			OpenCoverShoot();
			Boot.Tap(UnityEngine.Object.FindObjectOfType<CSStartItem>());
			EngineHost.RunSeconds(2f);
			for (int i = 0; i < 3; i++)
			{
				Boot.Press("takePhoto");
				EngineHost.RunSeconds(2.5f);
			}
			CoverShootPhotoView[] views = UnityEngine.Object.FindObjectsOfType<CoverShootPhotoView>();
			string[] shots = Array.ConvertAll(views, v => v.SavePath);
			// File.Exists serves as the predicate, so this counts the shot files that are on disk.
			Assert.Equal(3, Array.FindAll(shots, File.Exists).Length);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<CoverShootResultPopup>());
			EngineHost.RunSeconds(3f);

			Boot.Press("SureSelect");
			EngineHost.RunSeconds(3f);
			string picked = Array.Find(views, v => v.PhotoID == CoverPhotoID.CS_Cover_03).SavePath;
			Boot.Press("SaveImage");
			EngineHost.RunSeconds(1f);

			Assert.Equal(TallenorSceneID.Gym, TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Photos", Path.GetFileName(picked))));
			Assert.Equal(new[] { picked }, Array.FindAll(shots, File.Exists));
			EngineHost.Stop();
		}

		[Fact]
		public void TheCoverShootStarsDropTheWholeFanReward()
		{
			Boot.Start();
			OpenCoverShoot();
			GameObject canvas = new GameObject("StarCanvas");
			canvas.AddComponent<Canvas>();
			Boot.Child(canvas, "Stars").AddComponent<CreateStarControl>();
			// Two frames let CreateStarControl start before the signal is sent.
			EngineHost.RunFrames(2);
			int fans = 0;
			// Five stars carry a fan reward of 47, and the callback adds each value it receives;
			// after three seconds the values must add up to exactly 47.
			TallenorRoot.GetInstance<CSCreateStarSignal>().Dispatch(5, 47, value => fans += value);
			EngineHost.RunSeconds(3f);
			Assert.Equal(47, fans);
			EngineHost.Stop();
		}

		[Fact]
		public void ShapeDraggedOntoAFingerChangesThatNailAndGivesItsStarsOnce()
		{
			Boot.Start();
			AddHandBones();
			OpenNailSalon();
			int stars = 0;
			TallenorRoot.GetInstance<GenerateStarSingal>().AddListener((type, value) => stars++);
			NailItemButton shape = Array.Find(UnityEngine.Object.FindObjectsOfType<NailItemButton>(), b => b.name == "Nail Salon_Shape_004");
			CCNailControl nails = UnityEngine.Object.FindObjectOfType<CCNailControl>();
			Transform finger = nails.ColliderControl.GetColliderTag(NailCategory.Shape, 2).transform;

			DragOnto(shape, finger);
			Assert.Equal(4, nails.GetItem(NailCategory.Shape, 2).texture_index);
			Assert.StartsWith("nail_d_02", nails.GetItem(NailCategory.Shape, 2).name);
			Assert.Equal(1, nails.GetItem(NailCategory.Shape, 3).texture_index);
			Assert.Equal(1, stars);

			DragOnto(shape, finger);
			Assert.Equal(1, stars);
			EngineHost.Stop();
		}

		[Fact]
		public void PatternDraggedOntoARhinestoneNailTakesTheRhinestoneOff()
		{
			Boot.Start();
			AddHandBones();
			OpenNailSalon();
			CCNailControl nails = UnityEngine.Object.FindObjectOfType<CCNailControl>();

			NailItemButton rhinestone = OpenCategoryAndFind(NailCategory.Rhinestone, "Nail Salon_Rhinestone_001");
			DragOnto(rhinestone, nails.ColliderControl.GetColliderTag(NailCategory.Rhinestone, 2).transform);
			Assert.Equal(rhinestone.Data.texture_index, nails.GetItem(NailCategory.Rhinestone, 2).texture_index);
			NailItemButton pattern = OpenCategoryAndFind(NailCategory.Pattern, "Nail Salon_Pattern_001");
			DragOnto(pattern, nails.ColliderControl.GetColliderTag(NailCategory.Pattern, 2).transform);
			Assert.Equal(pattern.Data.texture_index, nails.GetItem(NailCategory.Pattern, 2).texture_index);
			Assert.Null(nails.GetItem(NailCategory.Rhinestone, 2));
			EngineHost.Stop();
		}
	}
}
