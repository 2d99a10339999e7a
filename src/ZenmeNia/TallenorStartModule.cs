using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The game's start, on the first scene's root object: when the engine wakes it, it sets up the
	/// framework's and the game's bindings, registers the scenes and sub-modules, then starts the game.
	/// When it is destroyed the minutes played are saved, the scene in force ends and everything is
	/// cleaned in reverse.
	/// </summary>
	public class TallenorStartModule : MonoBehaviour
	{
		private readonly TallenorModuleBase m_Bindings = new TallenorModuleBase();
		private TallenorSceneModuleData m_FirstScene;

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			TallenorRoot.Reset();
			TallenorRoot.AddBinder(m_Bindings.Binder);
			TallenorLoad.GetOrAddComponent<TallenorMainController>(gameObject);
			RunPhase("InitSignals", InitSignals);
			RunPhase("InitObjects", InitObjects);
			RunPhase("InitDatas", InitDatas);
			RunPhase("InitSceneModuleDatas", InitSceneModuleDatas);
			RunPhase("InitSubModules", InitSubModules);
			RunPhase("StartGame", StartGame);
		}

		private void OnDestroy()
		{
			TallenorGlobalRecordModel globalRecord = TallenorRoot.GetInstance<TallenorGlobalRecordModel>();
			globalRecord.GameDuration = globalRecord.GameDuration;
			// The scene in force ends (its PlayEnd reads the bindings) before any binding goes.
			TallenorMainController.EndScene();
			TallenorMainController.Instance.CleanSceneModule();
			RunPhase("CleanSubModules", CleanSubModules);
			RunPhase("CleanDatas", CleanDatas);
			RunPhase("CleanObjects", CleanObjects);
			RunPhase("CleanSignals", CleanSignals);
			TallenorRoot.RemoveBinder(m_Bindings.Binder);
		}

		private static void RunPhase(string name, System.Action phase)
		{
			Debug.Log("TallenorStartModule: " + name);
			phase();
		}

		/// <summary>The framework's own signals and the publisher SDK's, which views and popups have injected.</summary>
		protected virtual void InitSignals()
		{
			Bind<PsdkSessionStartSignal>();
			Bind<LocationShownSignal>();
			Bind<LocationClosedSignal>();
			Bind<IAPPurchaseDoneSignal>();
			Bind<RequestRewardedAdsSignal>();
			Bind<RewardedAdResultSignal>();
			Bind<UpdateRvStatusSignal>();
			Bind<RequestShowAchievementsSignal>();
			Bind<RequestShowLeaderboardSignal>();
			Bind<TallenorUIButtonClickSignal>();
			Bind<TallenorPopupClosedSignal>();
			Bind<TallenorRemovePopupSignal>();
			Bind<DownEventSignal>();
			Bind<UpEventSignal>();
			Bind<DragGestureSignal>();
			Bind<PinchGestureSignal>();
			Bind<TapGestureSignal>();
			Bind<TwoFingerDragGestureSignal>();
		}

		/// <summary>The framework's services and the publisher SDK's.</summary>
		protected virtual void InitObjects()
		{
			Bind<NetworkCheck>();
			BindType<ISocialService, SocialService>();
			BindType<IRateUsService, RateUsService>();
			Bind<AchievementsConfigModel>();
			Bind<LeaderboardConfigModel>();
			BindValue<IModalityManager>(TallenorMainController.Instance.popManager);
			BackButtonService backButtonService = new BackButtonService();
			BindValue<BackButtonService>(backButtonService);
			BindValue<IBackButtonService>(backButtonService);
			Bind<SoundManager>();
		}

		/// <summary>The framework's saved records and the roles.</summary>
		protected virtual void InitDatas()
		{
			Bind<TallenorGlobalRecordModel>();
			Bind<TallenorDressStateModel>();
			Bind<TallenorRoleControl>();
		}

		/// <summary>Registers each scene with AddSceneModuleData; the first one registered is the game's first scene.</summary>
		protected virtual void InitSceneModuleDatas()
		{
		}

		protected virtual void InitSubModules()
		{
		}

		/// <summary>Enters the first scene registered.</summary>
		public virtual void StartGame()
		{
			if (m_FirstScene != null)
			{
				TallenorMainController.EnterScene(m_FirstScene.sceneId);
			}
		}

		protected virtual void CleanSubModules()
		{
		}

		protected virtual void CleanDatas()
		{
			Unbind<TallenorRoleControl>();
			Unbind<TallenorDressStateModel>();
			Unbind<TallenorGlobalRecordModel>();
		}

		protected virtual void CleanObjects()
		{
			Unbind<SoundManager>();
			Unbind<IBackButtonService>();
			Unbind<BackButtonService>();
			Unbind<IModalityManager>();
			Unbind<LeaderboardConfigModel>();
			Unbind<AchievementsConfigModel>();
			Unbind<IRateUsService>();
			Unbind<ISocialService>();
			Unbind<NetworkCheck>();
		}

		protected virtual void CleanSignals()
		{
			Unbind<TwoFingerDragGestureSignal>();
			Unbind<TapGestureSignal>();
			Unbind<PinchGestureSignal>();
			Unbind<DragGestureSignal>();
			Unbind<UpEventSignal>();
			Unbind<DownEventSignal>();
			Unbind<TallenorRemovePopupSignal>();
			Unbind<TallenorPopupClosedSignal>();
			Unbind<TallenorUIButtonClickSignal>();
			Unbind<RequestShowLeaderboardSignal>();
			Unbind<RequestShowAchievementsSignal>();
			Unbind<UpdateRvStatusSignal>();
			Unbind<RewardedAdResultSignal>();
			Unbind<RequestRewardedAdsSignal>();
			Unbind<IAPPurchaseDoneSignal>();
			Unbind<LocationClosedSignal>();
			Unbind<LocationShownSignal>();
			Unbind<PsdkSessionStartSignal>();
		}

		protected void AddSceneModuleData(TallenorSceneModuleData data)
		{
			if (m_FirstScene == null)
			{
				m_FirstScene = data;
			}
			TallenorMainController.Instance.AddSceneModuleData(data);
		}

		protected void Bind<T>()
		{
			m_Bindings.Bind<T>();
		}

		protected void BindValue<T>(T value)
		{
			m_Bindings.BindValue(value);
		}

		protected InjectionBinding BindType<TKey, TValue>() where TValue : TKey
		{
			return m_Bindings.BindType<TKey, TValue>();
		}

		protected void BindCommand<TSignal, TCommand>() where TSignal : BaseSignal where TCommand : Command
		{
			m_Bindings.BindCommand<TSignal, TCommand>();
		}

		protected void Unbind<T>()
		{
			m_Bindings.Unbind<T>();
		}
	}
}
