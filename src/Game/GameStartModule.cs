/*
 * Configures the game's startup by overriding the paired Init and Clean hooks of
 * TallenorStartModule. It binds signals, scene objects and data models, registers each scene ID
 * with its scene name and scene module type, and adds sub-modules to the TallenorMainController
 * singleton. Each Init override calls its base hook first, so the game's bindings sit on top of
 * the base ones. CleanObjects, CleanDatas and CleanSubModules remove the game's entries before
 * calling their base hook. StartGame ends by dispatching the asset-load-config signal.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
	public class GameStartModule : TallenorStartModule
	{
		protected override void InitSignals ()
		{
			base.InitSignals ();

			Bind<SaveImageSignal> ();
			// BindCommand pairs SaveImageSignal, which is bound on the line above, with
			// SaveImageCommand.
			BindCommand<SaveImageSignal,SaveImageCommand> ();

			Bind<GameHandTipShowSignal> ();
			Bind<GameHandTipHideSignal> ();

			Bind<GameHandTipFinishSignal> ();

			Bind<ShapingNameChangeSignal>();
		}

		protected override void CleanSignals ()
		{
			base.CleanSignals ();
			Unbind<ShapingNameChangeSignal>();
			Unbind<GameHandTipShowSignal> ();
			Unbind<GameHandTipHideSignal> ();
			Unbind<GameHandTipFinishSignal> ();

		}

		protected override void InitObjects ()
		{
			base.InitObjects ();

			//手势监听
			GameFingerGestureControl gestureControl = TallenorLoad.GetOrAddComponent<GameFingerGestureControl> (this.gameObject);		
			// GetOrAddComponent reuses a GameFingerGestureControl already on this GameObject
			// instead of adding a second one. The instance is then bound by value, so code that
			// resolves it gets this same component.
			BindValue (gestureControl);

			// The existing TallenorStoryDialogManager singleton is reused when there is one.
			// Otherwise the prefab named TallenorStoryDialogManager is loaded from Resources and
			// instantiated, so that prefab must exist under a Resources folder and carry the
			// component.
			TallenorStoryDialogManager storyManager =TallenorStoryDialogManager.Instance;
			if(storyManager==null)
			{

				GameObject storyobj = GameObject.Instantiate(Resources.Load<GameObject>("TallenorStoryDialogManager"));
				storyManager = storyobj.GetComponent<TallenorStoryDialogManager>();
			}
			// Both paths reach this line, so a manager that already existed is also reparented
			// under this start module's GameObject before being bound.
			storyManager.transform.SetParent(this.gameObject.transform);
			BindValue(storyManager);

			//FPS
			TallenorLoad.GetOrAddComponent<TallenorHudFPS>(gameObject);
		}

		protected override void CleanObjects ()
		{
			// The game's binding is removed before base.CleanObjects runs, the reverse of
			// InitObjects, where the base hook runs first.
			Unbind<GameFingerGestureControl> ();
			base.CleanObjects ();

		}

		protected override void InitDatas ()
		{
			base.InitDatas ();
			Bind<GameVideoRecordModel> ();
			Bind<GameRecordStateModel> ();
			Bind<CommonVideoStateModel>();
			Bind<GameRoleStateModel> ();
			Bind<GameRankVideoStateModel>();
			Bind<GameCountryScoreStateModel>();
			Bind<GameCenterRecordModel> ();
			// Consumers of ITallenorMakeupData receive GameMakeupFaceData, which is why CleanDatas
			// unbinds ITallenorMakeupData rather than the concrete type.
			BindType<ITallenorMakeupData,GameMakeupFaceData>().CrossContext();

			//角色动画，音效数据
			RoleAnimAudioData animData = new RoleAnimAudioData();
			BindValue(animData);

			// Consumers ask for ITallenorAudioData and receive GameAudioData. CleanDatas therefore
			// unbinds by the interface, not the concrete type.
			BindType<ITallenorAudioData,GameAudioData>();
			BindValue<ShapingRoleData>( new ShapingRoleData());

			Bind<GameGlobalData> ();
			Bind<GameTaskStateModel> ();
            Bind<GameGLDData>();

            Bind<GameClothColliderData>();
            Bind<NailStateModel>();
        }

        protected override void CleanDatas()
        {
            Unbind<GameVideoRecordModel>();
            Unbind<GameGlobalData>();
            Unbind<GameRecordStateModel>();
            Unbind<CommonVideoStateModel>();
            Unbind<GameRankVideoStateModel>();
            Unbind<GameCountryScoreStateModel>();
            Unbind<ITallenorAudioData>();
            Unbind<ShapingRoleData>();
            Unbind<GameRoleStateModel>();
            Unbind<ITallenorMakeupData>();
            Unbind<GameCenterRecordModel>();
            Unbind<GameTaskStateModel>();
            Unbind<NailStateModel>();
            Unbind<GameGLDData>();
            Unbind<GameClothColliderData>();
            // Base data is cleaned last, after all the game-level models above have been unbound.
            base.CleanDatas();
        }

        protected override void InitSceneModuleDatas ()
		{
			// CoverPage is registered with a null module type, so no scene module class is named
			// for it, unlike every other entry in this method.
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.CoverPage,"CoverPage", null, null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Map,"Map", typeof(MapSceneModule), null));
		
			// All dressing scenes share TallenorDressupSceneModule, and all dance studios share
			// GameDanceStudioSceneModule. Only the scene ID and name distinguish the ballet, jazz,
			// hiphop and latin variants.
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DressupBallet,"DressupBallet", typeof(TallenorDressupSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DanceStudioBallet,"DanceStudioBallet", typeof(GameDanceStudioSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Makeup,"Makeup", typeof(GameMakeupSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Clinic,"Clinic", typeof(TallenorClinicModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Show,"Show", typeof(ShowSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DressupJazz,"DressupJazz", typeof(TallenorDressupSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DanceStudioJazz,"DanceStudioJazz", typeof(GameDanceStudioSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DressupHiphop,"DressupHiphop", typeof(TallenorDressupSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DanceStudioHiphop,"DanceStudioHiphop", typeof(GameDanceStudioSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Contest,"Contest", typeof(ContestSceneModul), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Hairsalon,"HairSalon", typeof(HairsalonSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DressupLatin,"DressupLatin", typeof(TallenorDressupSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.DanceStudioLatin,"DanceStudioLatin", typeof(GameDanceStudioSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Spa,"Spa", typeof(SpaSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Gym,"Gym", typeof(GymSceneModule), null));
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Shaping,"Shaping", typeof(ShapingSceneModule), null));

			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Intro,"Intro", typeof(IntroSceneModule), null));    
			AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.Club,"Club", typeof(GameClubSceneModule), null));
            AddSceneModuleData (new TallenorSceneModuleData(TallenorSceneID.GOD,"GOD", typeof(GODTestSceneModule), null));

        }

		protected override void InitSubModules ()
		{
			base.InitSubModules ();

			// These five modules are added after base.InitSubModules has run. CleanSubModules
			// removes the same five and only then calls its base, which mirrors this order around
			// the base call.
			TallenorMainController.Instance.AddModule<TallenorAssetModule> ();
			TallenorMainController.Instance.AddModule<TallenorStoreModule> ();
			TallenorMainController.Instance.AddModule<ProgressModule> ();
			TallenorMainController.Instance.AddModule<GameMusicModule> ();
			TallenorMainController.Instance.AddModule<GameDialogueModule> ();
		}

		protected override void CleanSubModules ()
		{
			TallenorMainController.Instance.RemoveModule<TallenorAssetModule> ();
			TallenorMainController.Instance.RemoveModule<TallenorStoreModule> ();
			TallenorMainController.Instance.RemoveModule<ProgressModule> ();
			TallenorMainController.Instance.RemoveModule<GameMusicModule> ();
			TallenorMainController.Instance.RemoveModule<GameDialogueModule> ();

			base.CleanSubModules ();
		}

		public override void StartGame()
		{
			base.StartGame ();
			// After base.StartGame has run, the TallenorAssetLoadConfigHolderSignal instance is
			// fetched from TallenorRoot and dispatched with string.Empty as its argument.
			TallenorAssetLoadConfigHolderSignal loadConfigHolderSignal = TallenorRoot.GetInstance<TallenorAssetLoadConfigHolderSignal> ();
			loadConfigHolderSignal.Dispatch (string.Empty);
		}
	}
}
