using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZenmeNia
{
	/// <summary>
	/// The game's main controller, beside the start module: sub-modules, scene changes (engine scene and
	/// scene module), popups, touch, and the cameras and canvas the scenes share.
	/// </summary>
	public class TallenorMainController : TallenorModuleContainer
	{
		private const string k_MiniStorePopup = "Popup/MiniStorePopup";
		private const string k_MainStorePopup = "MainStore";

		private static readonly List<TallenorGenericPopupBase> s_OpenPopups = new List<TallenorGenericPopupBase>();

		private readonly Dictionary<TallenorSceneID, TallenorSceneModuleData> m_SceneModuleDatas = new Dictionary<TallenorSceneID, TallenorSceneModuleData>();
		private TallenorSceneModuleBase m_SceneModule;
		private bool m_TouchEnable = true;

		public static TallenorMainController Instance { get; private set; }

		public static Camera UICamera { get; private set; }

		public static Camera MainCamera { get; private set; }

		public static Canvas Canvas_UI { get; private set; }

		public static TallenorPluginManager PluginManager { get; private set; }

		public static TallenorAdsControl AdsControl { get; private set; }

		public static TallenorFingerControl FingerControl { get; private set; }

		/// <summary>True while a popup is open.</summary>
		public static bool isPopupShowing
		{
			get { return s_OpenPopups.Count > 0; }
		}

		public ModalityManager popManager { get; private set; }

		/// <summary>When false, buttons ignore touches.</summary>
		public bool TouchEnable
		{
			get { return m_TouchEnable; }
			set
			{
				if (m_TouchEnable != value)
				{
					Debug.Log("TouchEnable " + value);
				}
				m_TouchEnable = value;
			}
		}

		private void Awake()
		{
			Instance = this;
			s_OpenPopups.Clear();
			UICamera = CreateChild("UICamera").AddComponent<Camera>();
			MainCamera = CreateChild("MainCamera").AddComponent<Camera>();
			MainCamera.tag = "MainCamera";
			Canvas_UI = CreateChild("Canvas_UI").AddComponent<Canvas>();
			CreateChild("DialogCanvas Camera").AddComponent<Camera>();
			popManager = new ModalityManager(Canvas_UI.transform);
			PluginManager = new TallenorPluginManager();
			AdsControl = new TallenorAdsControl();
			FingerControl = new TallenorFingerControl();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				TallenorRoot.GetInstance<BackButtonService>().HandleBackButtonPress();
			}
		}

		private GameObject CreateChild(string childName)
		{
			GameObject child = new GameObject(childName);
			child.transform.SetParent(transform, false);
			return child;
		}

		internal void AddSceneModuleData(TallenorSceneModuleData data)
		{
			m_SceneModuleDatas[data.sceneId] = data;
		}

		/// <summary>
		/// Leaves the scene in force and enters the registered scene sceneId: the popups close, the old
		/// scene's objects end while its module and scene id are still in force, the new scene becomes the
		/// current one of the global data, the old scene module is cleaned, the new one (if the scene has
		/// one) is set up, and then the engine scene loads, so its scripts wake with the new bindings.
		/// </summary>
		public static void EnterScene(TallenorSceneID sceneId)
		{
			TallenorSceneModuleData data;
			if (!Instance.m_SceneModuleDatas.TryGetValue(sceneId, out data))
			{
				Debug.LogError("EnterScene: scene " + sceneId + " is not registered");
				return;
			}
			Debug.Log("EnterScene " + sceneId + " (" + data.sceneName + ")");
			Instance.popManager.CloseAllModals();
			s_OpenPopups.Clear();
			EndScene();
			TallenorRoot.GetInstance<GameGlobalData>().CurSceneID = sceneId;
			Instance.CleanSceneModule();
			if (data.moduleType != null)
			{
				TallenorSceneModuleBase module = (TallenorSceneModuleBase)System.Activator.CreateInstance(data.moduleType);
				module.Data = data;
				Instance.m_SceneModule = module;
				module.Init();
			}
			SceneManager.LoadScene(data.sceneName);
		}

		/// <summary>The objects of the scene in force end now (not those kept across scenes).</summary>
		internal static void EndScene()
		{
			foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				DestroyImmediate(root);
			}
		}

		internal void CleanSceneModule()
		{
			if (m_SceneModule != null)
			{
				m_SceneModule.Clean();
				m_SceneModule = null;
			}
		}

		/// <summary>Loads the popup prefab by name (under Resources) and shows it on the UI canvas.</summary>
		public static void ShowPopup(string popupName, IModalMaskType maskType = IModalMaskType.NonMasked, TallenorAudioID audioId = TallenorAudioID.None)
		{
			Debug.Log("ShowPopup " + popupName + " (" + maskType + ")");
			if (audioId != TallenorAudioID.None)
			{
				TallenorAudio.PlaySound(audioId);
			}
			Instance.popManager.Add(new AppModalHandle(popupName, maskType), true, false);
		}

		/// <summary>The mini store of one product.</summary>
		public void ShowMiniStorePopup(TallenorStoreID storeId, TallenorMiniStoreOpenType openType)
		{
			Debug.Log("ShowMiniStorePopup " + storeId + " (" + openType + ")");
			MiniStoreManager.MiniStoreID = storeId;
			ShowPopup(k_MiniStorePopup);
		}

		/// <summary>The main store, opened from a button at position, at the product storeId.</summary>
		public void ShowMainStorePopup(Vector3 position, TallenorStoreID storeId = TallenorStoreID.FullGame)
		{
			Debug.Log("ShowMainStorePopup " + storeId);
			ShowPopup(k_MainStorePopup);
		}

		internal static void OnPopupOpened(TallenorGenericPopupBase popup)
		{
			s_OpenPopups.Add(popup);
		}

		internal static bool IsTopPopup(TallenorGenericPopupBase popup)
		{
			return s_OpenPopups.Count > 0 && s_OpenPopups[s_OpenPopups.Count - 1] == popup;
		}

		internal static void OnPopupClosed(TallenorGenericPopupBase popup)
		{
			s_OpenPopups.Remove(popup);
		}
	}
}
