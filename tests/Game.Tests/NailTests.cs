using System;
using System.IO;
using TabTale;
using UnityEngine;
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
			foreach (string bone in new[] { "Bone_bottom_005(mirrored)001", "Bip001 Spine1", "Bip001 Neck" })
			{
				Boot.Child(role.gameObject, bone);
			}
			GameObject root = new GameObject("CoverShoot");
			CoverShootCameraControl camera = root.AddComponent<CoverShootCameraControl>();
			foreach (string places in new[] { "m_CameraPos", "m_CameraAngel" })
			{
				Boot.Set(camera, places, new Vector3[3]);
			}
			foreach (CoverPhotoID id in Enum.GetValues(typeof(CoverPhotoID)))
			{
				GameObject view = Boot.Child(root, id.ToString());
				Boot.Set(view.AddComponent<CoverShootPhotoView>(), "m_PhotoID", id);
				Boot.Child(view, "Effect").AddComponent<ParticleSystem>();
			}
			root.AddComponent<CoverShootSceneManager>();
			EngineHost.RunSeconds(3f);
		}

		private static NailItemButton OpenPatternsAndFind(string key)
		{
			NailCategoryButton patterns = Array.Find(UnityEngine.Object.FindObjectsOfType<NailCategoryButton>(), b => b.category == NailCategory.Pattern);
			Boot.Tap(patterns);
			EngineHost.RunSeconds(3f);
			return Array.Find(UnityEngine.Object.FindObjectsOfType<NailItemButton>(), b => b.name == key);
		}

		private static bool IsLocked(NailItemButton button)
		{
			return button.GetComponentInChildren<GameButtonStateControl>().IsLocked;
		}

		[Fact]
		public void RvPatternUnlocksAfterAWatchedVideoForThisSessionOnly()
		{
			string dataFolder = Boot.NewDataFolder();
			Boot.Start(dataFolder);
			OpenNailSalon();
			NailItemButton pattern = OpenPatternsAndFind(RvPatternKey);
			RequestRewardedAdsSignal videoRequest = TallenorRoot.GetInstance<RequestRewardedAdsSignal>();
			int requests = 0;
			videoRequest.AddListener(data => requests++);

			Boot.Tap(pattern);
			Assert.Equal(1, requests);
			Assert.True(IsLocked(pattern));

			videoRequest.AddListener(data => TallenorRoot.GetInstance<RewardedAdResultSignal>().Dispatch(true, data));
			Boot.Tap(pattern);
			Assert.False(IsLocked(pattern));
			Assert.True(TallenorRoot.GetInstance<TallenorDressStateModel>().IsReleased(RvPatternKey));
			EngineHost.Stop();

			Boot.Start(dataFolder);
			OpenNailSalon();
			Assert.True(IsLocked(OpenPatternsAndFind(RvPatternKey)));
			EngineHost.Stop();
		}

		[Fact]
		public void TakePhotoOpensThePopupAndSaveReportsSuccess()
		{
			Boot.Start();
			OpenNailSalon();
			string photo = null;
			TallenorRoot.GetInstance<SaveImageSignal>().AddListener((path, onSaved) => photo = path);

			Boot.Press("TakePhoto");
			EngineHost.RunSeconds(2f);
			TakePhotoPopup popup = UnityEngine.Object.FindObjectOfType<TakePhotoPopup>();
			Assert.Equal(Vector3.one, popup.transform.localScale);

			Boot.Press("Save");
			EngineHost.RunSeconds(1f);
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
	}
}
