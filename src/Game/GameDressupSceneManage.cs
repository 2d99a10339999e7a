/*
 * Runs the dressup scene. It picks the character's animation set and the camera limits for the
 * current dance style. Clicking a category turns the character to face the camera and moves the
 * camera to a close-up or whole-body view. Clicking an item plays the category's animation and
 * awards stars once per item. It also plays a particle effect and adds linked suit pieces before
 * saving the outfit. Pinch moves the camera along the line between the far and near positions. A
 * drag either spins the character or pans the camera vertically, with Y bounds that narrow as the
 * camera moves away. First-time-flow players get tutorial analytics events, and on completion are
 * sent to the map with FlowStep set to 5.
 */
using System;
using UnityEngine;
using ZenmeNia;
using Game;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using Cameraman;
using System.Collections;
using CustomAnalytics;
using Spine;

namespace Game
{
	public class GameDressupSceneManage : GameGenericSceneBase
	{
		/// <summary>
		/// Inspector fallback scene ID, written into the global CurSceneID in initCharacter when
		/// that is still None.
		/// </summary>
		[SerializeField]
		private TallenorSceneID m_tempID;
		[Inject]
		public TallenorDressupData dressupData { get; set; }
		[Inject]
		public TallenorDressupCategoryBtnClickSignal categoryBtnClickSignal { get; set; }
		[Inject]
		public TallenorDressupItemBtnClickSignal itemBtnClickSignal { get; set; }

		/// <summary>
		/// Category ID from the last category click. It picks the near camera target and triggers
		/// the ballet suit handling. It is null until the first category click.
		/// </summary>
		private string m_CurCategory;

		/// <summary>
		/// Distinct item IDs dressed in this scene instance; only its count is compared, against 3.
		/// </summary>
		private List<string> dressedItemList = new List<string>();
		/// <summary>
		/// Name given to each spawned dress effect, so PlayDressEffect can find the previous one
		/// among the character's children and destroy it.
		/// </summary>
		private string tParticlesystem = "DressParticlesystem";

		/// <summary>
		/// Item IDs that have already produced stars; StarScore returns early for any ID listed
		/// here, so each item scores once per scene instance.
		/// </summary>
		public List<string> userItemList = new List<string>();

		GameObject dressGuide;
        Camera m_MainCamera;
		/// <summary>
		/// Character scale captured in initCharacter and restored in PlayEnd.
		/// </summary>
		Vector3 recordScale;
        bool hasSentSignal;
		GameObject mEffectObject;

		[Inject]
		public GameGlobalData m_GameData {get;set;}

		[Inject]
		public ProgressData progressData {get;set;}

		protected override void Start()
		{
			base.Start();
			// Pinch gestures need two touches; PlayEnd switches this off again.
			Input.multiTouchEnabled = true;
			InitCamera();
		}

		protected override void OnLoadingFinished()
		{
			// FlowStep below 5 means the first-time flow is still running; SceneCompleteFinished
			// raises it to 5, which ends these tutorial events.
			if (recordStateModel.FlowStep < 5)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_26_DressUp_Entered");

				GameFlurry.DeltaDNA_TutorialStepCompleted("DU_entered", 19);
			}

			base.OnLoadingFinished();
		}

		protected override void initCharacter()
		{
			base.initCharacter();

			m_MainCamera = Camera.main;
			// The camera starts at the far, whole-body position, the same point the pinch clamps
			// and the default category tween use.
			m_MainCamera.transform.localPosition=mMainCameraFarPos;

			//it's a bit weird to add dressGuide in this method, but this is only for first-time-player anyway.
			if (!recordStateModel.HasRotatedInDress) {
				// The arrow is destroyed on the first horizontal drag, which also sets
				// HasRotatedInDress so later visits skip creating it.
				dressGuide = TallenorLoad.InstantiateOrCreate("character_rotate_arrow", transform, TallenorLoad.TransStayOption.Local);
			}

			if (!gameGlobalData.FirstTimeFlowFinished) {
				m_BackButtonImage.transform.localScale = Vector3.zero;
			}

			m_CurRole.gameObject.SetActive(true);
			GetComponent<TallenorDressupUIControl>().Init(dressupData.GetSceneID(m_SceneID));

			// CurSceneID is None when no scene was set before entry; the inspector value fills it
			// so the animation branch below has a style to match.
			if (gameGlobalData.CurSceneID == TallenorSceneID.None)
			{
				gameGlobalData.CurSceneID = m_tempID;
			}

			// Any scene ID other than hiphop, ballet or jazz falls through to the latin animation
			// set.
			if (gameGlobalData.CurSceneID == TallenorSceneID.DressupHiphop)
			{
				m_CurRole.Animation.SetAnimationData(new DressupHiphopAnimationData());
				m_CurRole.Animation.SetAnimatorController("dressup_hiphop_animator");
				m_CurRole.Animation.Play("du_hiphop_standby");
			}
			else if (gameGlobalData.CurSceneID == TallenorSceneID.DressupBallet)
			{
				m_CurRole.Animation.SetAnimationData(new DressupBalletAnimationData());
				m_CurRole.Animation.SetAnimatorController("dressup_ballet_animator");
				m_CurRole.Animation.Play("du_ballet_standby");
			}
			else if (gameGlobalData.CurSceneID == TallenorSceneID.DressupJazz)
			{
				m_CurRole.Animation.SetAnimationData(new DressupJazzAnimationData());
				m_CurRole.Animation.SetAnimatorController("dressup_jazz_animator");
				m_CurRole.Animation.Play("du_jazz_standby");
			}
			else
			{
				m_CurRole.Animation.SetAnimationData(new DressupLatinAnimationData());
				m_CurRole.Animation.SetAnimatorController("dressup_latin_animator");
				m_CurRole.Animation.Play("du_latin_standby");
			}

			m_CurRole.Animation.SetAutoSwithEnable(true);
			m_CurRole.Animation.SetCrossEnable(true);

			m_CurRole.transform.localPosition = new Vector3(0f, 0.26f, 0);
			m_CurRole.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			recordScale = m_CurRole.transform.localScale;

			m_CurRole.Shadow.EnableFollowFreezeY(0);

			Transform tTransform = m_CurRole.Dress.GetBone("Bip001");
		}
		protected override void AddListeners()
        {
			base.AddListeners();

			categoryBtnClickSignal.AddListener(OnCategoryBtnClick);
			itemBtnClickSignal.AddListener(OnItemBtnClick);
			// Every listener added here is removed in RemoveListeners, which removes its own
			// before calling base, the reverse of this order.
			pinchGestureSignal.AddListener(OnScenePinch);
			dragGestureSignal.AddListener(OnSceneDrag);
        }
		protected override void RemoveListeners()
        {
			categoryBtnClickSignal.RemoveListener(OnCategoryBtnClick);
			itemBtnClickSignal.RemoveListener(OnItemBtnClick);
			pinchGestureSignal.RemoveListener(OnScenePinch);
			dragGestureSignal.RemoveListener(OnSceneDrag);

			base.RemoveListeners();
        }

		protected override void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			base.OnButtonClickWithButtonId(button, buttonID);
		}

		protected override void PlayEnd()
		{
			// Undoes what this scene changed: multitouch, the character's position, rotation and
			// recorded scale, the shadow freeze height, and the last dress effect.
			Input.multiTouchEnabled = false;

			base.PlayEnd();

			m_CurRole.transform.localPosition = Vector3.zero;
			m_CurRole.transform.localEulerAngles = Vector3.zero;
			m_MainController.popManager.CloseAllModals();

			m_CurRole.transform.localScale = recordScale;

			m_CurRole.Shadow.EnableFollowFreezeY(0.002f);

			if(mEffectObject != null)
			{
				Destroy(mEffectObject);
				mEffectObject = null;
			}
		}
		private void OnCategoryBtnClick(TallenorDressupCategoryButton button)
		{
			// Each click refocuses, even a repeat click on the same category, and recomputes the
			// pinch direction for the new near target.
			m_CurCategory = button.DressupCategoryData.CategoryID;
			ResetCameraAndCharacterTrans();
		}
		private void OnItemBtnClick(TallenorDressupItemButton button)
		{
			// The category is read from the item's parent holder rather than m_CurCategory, so
			// animation and effect follow the item itself.
			string categoryID = button.DressupItemData.LinkedDressItemHolder.ParentHolder.id;

			// PlayCharacterAnimation skips the call when this animation data is already current,
			// so repeated items in one category do not restart it.
			PlayCharacterAnimation(dressupData.GetCategoryData(categoryID, dressupData.GetSceneID(m_SceneID)).m_Animation);
			StarScore(button.DressupItemData);
			//report to game center
			GameCenterData.Instance.SetFashionDesignerAchievements(button.DressupItemData.id);

			//has to handle ballet suit specific
			if (m_CurCategory == "suittop") {
				// Runs only when the last clicked category is suittop, whatever category the item
				// itself belongs to.
				AddBalletSuit(button);
			}

			PlayDressEffect(categoryID);

			if (!dressedItemList.Contains(button.DressupItemData.id))
			{
				dressedItemList.Add(button.DressupItemData.id);
			}

			// Latches once three distinct items have been dressed; nothing in this class resets
			// it.
			if (!hasSentSignal && dressedItemList.Count == 3)
			{
                hasSentSignal = true;
			}

			//some dressing-only options
			if (m_SceneID == TallenorSceneID.DressupHiphop && categoryID == "bottom") {
				// A hiphop bottom takes off the first worn item in tights and the first in
				// suittight, when the lookup returns a non-empty list.
				List<string> list = m_CurRole.Dress.GetDressIdsByCategory ("tights");
				if(list != null && list.Count>0)
				{
					m_CurRole.Dress.RemoveDressItem (list [0]);
				}
				list = m_CurRole.Dress.GetDressIdsByCategory ("suittight");
				if(list != null && list.Count>0)
				{
					m_CurRole.Dress.RemoveDressItem (list [0]);
				}
			}

			//Save the dressed data
			StartCoroutine(gameGlobalData.AddCloth (m_CurRole));
		}

		private void AddBalletSuit(TallenorDressupItemButton button)
		{
			// Matching pieces come from text substitution on the top's ID: "suittop_05" gives
			// "suitbottom_05" and "suittight_05". Every occurrence of suittop in the ID is
			// replaced.
			string itemID = button.DressupItemData.id;
			m_CurRole.Dress.AddDressItem(itemID.Replace("suittop", "suitbottom"), null);
			m_CurRole.Dress.AddDressItem(itemID.Replace("suittop", "suittight"), null);
		}

		[Inject]public GenerateStarSingal generateStarSingal {get;set;}

		//produce scores
		public void StarScore(TallenorRoleDressItemHolder dressupItemData){

			// Already-scored items return before the list grows or the signal fires.
			if (userItemList.Contains (dressupItemData.id)) {
				return;
			}

			userItemList.Add (dressupItemData.id);

			// Every path dispatches 3 and 35, since the free-item branch assigns the same pair
			// whatever count is stored for the scene.
			int txt = 3;
			int sutts=35;
			if(dressupItemData.lockType==0)
			{//free
				int i= recordStateModel.GetInt(gameGlobalData.CurSceneID.ToString()); 
				if (i == 0) {
					sutts = 35;
					txt = 3;
				}
				else
				{
					sutts = 35;
					txt = 3;
				}
			}

			generateStarSingal.Dispatch (txt, sutts);
		}

		IEnumerator StartStoryFirst() {
			// isStoryOn stays true across both dialogues, which run one after the other because
			// each is awaited.
			isStoryOn = true;
			// The panel is pushed to x 400 while the dialogues show, then tweened back to 0 over
			// half a second.
			mPanleRoot.transform.SetLocal_X(400);
			TallenorStoryDialogDataModel tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Left, new string[]{GameLocalization.Get("txt_player_tutorial_02")});
			tPlayer.itemRootPosition = new Vector3 (-140, 471);
			tPlayer.autoClose=true;
			yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer));

			string[] tTexts = new string[] {GameLocalization.Get("txt_mentor_tutorial_01")};
			TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralLeft(GameRoleID.Coach, tTexts);
			tDialog.buttonEnable = false;
			tDialog.tipEnable = true;
			tDialog.hasMask = true;
			tDialog.backEvent = true;
			tDialog.autoClose = true;

			yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog));

			isStoryOn = false;

			LeanTween.moveLocalX (mPanleRoot, 0, 0.5f).setEase (LeanTweenType.easeOutQuad);
		}

		#region  SceneMove

		[Inject]public ZenmeNia.PinchGestureSignal pinchGestureSignal { get; set;}

		/// <summary>
		/// Sets per-style near targets and vertical drag limits, with the latin values covering
		/// every other scene ID. The far position keeps its default, and Drag_Max_Y is 1.44 in
		/// every branch.
		/// </summary>
		private void InitCamera()
		{
			if (m_SceneID == TallenorSceneID.DressupBallet)
			{
				mMainCameraNearHeadPos = new Vector3 (-0.1746f, 1.403f, 1.3132f);
				mMainCameraNearPos = new Vector3(-0.1746f, 1.440f, 1.215f);
				mMainCameraNearShoesPos = new Vector3(-0.181f, 0.682f, 1.215f);
				Drag_Max_Y = 1.44f;
				Drag_Min_Y = 0.72f;
			}
			else if (m_SceneID == TallenorSceneID.DressupHiphop)
			{
				mMainCameraNearHeadPos = new Vector3(-0.178f, 1.358f, 1.324f);
				mMainCameraNearShoesPos = new Vector3(-0.127f, 0.748f, 1.335f);
				mMainCameraNearPos = new Vector3(-0.178f, 1.440f, 1.324f);
				Drag_Max_Y = 1.44f;
				Drag_Min_Y = 0.748f;
			}
			else if (m_SceneID == TallenorSceneID.DressupJazz)
			{
				mMainCameraNearHeadPos = new Vector3(-0.166f, 1.440f, 1.385f);
				mMainCameraNearShoesPos = new Vector3(-0.174f, 0.716f, 1.296f);
				mMainCameraNearPos = new Vector3(-0.174f, 1.440f, 1.296f);
				Drag_Max_Y = 1.44f;
				Drag_Min_Y = 0.716f;
			}
			else
			{
				mMainCameraNearHeadPos = new Vector3(-0.250f, 1.438f, 1.490f);
				mMainCameraNearShoesPos = new Vector3(-0.167f, 0.693f, 1.228f);
				mMainCameraNearPos = new Vector3(-0.167f, 1.440f, 1.228f);
				Drag_Max_Y = 1.44f;
				Drag_Min_Y = 0.693f;
			}
		}

		/// <summary>
		/// Set when a pinch or drag starts over m_UICollider as seen by the UI camera. While true,
		/// that gesture's updates leave the camera and character alone. It is cleared when the
		/// gesture finishes.
		/// </summary>
		bool isUGUITouched = false;

		[SerializeField]
		Collider m_UICollider;

		[SerializeField]
		UnityEngine.UI.Image m_BackButtonImage;
		bool isStoryOn;

		[SerializeField]
		private GameObject mPanleRoot;

		private void OnScenePinch(PinchGesture pPinchGesture)
		{
			if (pPinchGesture.Phase == ContinuousGesturePhase.Started)
			{
				isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
				if (!isUGUITouched)
				{
					// Stops any camera tween, such as a category refocus, so it does not fight the
					// pinch.
					CCAction.Stop(m_MainCamera.gameObject);
				}
			}
			else if (pPinchGesture.Phase == ContinuousGesturePhase.Updated)
			{
				if (!isUGUITouched)
				{
					Vector3 tVec = GetNearPos();
					Vector3 tTargetPosition = m_MainCamera.transform.localPosition;
					// m_CameraMoveDir points from near to far, so a positive Delta moves the
					// camera toward the near position. Before any category click the direction is
					// zero and pinching moves nothing.
					tTargetPosition -= m_CameraMoveDir * pPinchGesture.Delta * Time.deltaTime * 0.15f;
					// Each axis is clamped between the near and far values, in whichever order
					// they fall.
					tTargetPosition.x = CheckValue(tTargetPosition.x, tVec.x, mMainCameraFarPos.x);
					tTargetPosition.y = CheckValue(tTargetPosition.y, tVec.y, mMainCameraFarPos.y);
					tTargetPosition.z = CheckValue(tTargetPosition.z, tVec.z, mMainCameraFarPos.z);
					m_MainCamera.transform.position = tTargetPosition;
					// Then narrows Y to a band that depends on how far along the near-far line the
					// camera is.
					CheckCameraPosY();
				}
			}
			else if (pPinchGesture.Phase == ContinuousGesturePhase.Finished)
			{
				isUGUITouched = false;
			}
		}

		bool m_IsDragRotating = false;
		bool m_IsDragMoveing = false;
		private void OnSceneDrag(DragGesture pDragGesture)
		{
			if (pDragGesture.Phase == ContinuousGesturePhase.Started)
			{
				isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
				// Drag mode is fixed when the gesture starts: a mostly horizontal first move
				// rotates the character, any other pans the camera.
				m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
				m_IsDragMoveing = !m_IsDragRotating;
				if (m_IsDragRotating)
				{
					if (dressGuide != null) {
						Destroy (dressGuide);
						recordStateModel.HasRotatedInDress = true;
					}
					// Stops character tweens, such as FaceToCamera's turn, before manual rotation
					// takes over.
					CCAction.Stop(m_CurRole.gameObject);
				}
			}
			else if (pDragGesture.Phase == ContinuousGesturePhase.Updated)
			{
				// Updates are ignored while the character is still tweening or canRotate is false,
				// as well as over UI.
				if (!isUGUITouched && !LeanTween.isTweening(m_CurRole.gameObject) && m_GameData.canRotate)
				{
					if (m_IsDragRotating)
					{
						// A horizontal drag of 40 turns the character by -10 degrees about Y.
						m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.25f, 0);
					}
					else if (m_IsDragMoveing)
					{
						// A vertical drag of 20 lowers the camera by 0.1, which DragCheckY then
						// clamps.
						m_MainCamera.transform.AddLocal_Y(-pDragGesture.DeltaMove.y * 0.005f);
						DragCheckY();
					}
				}
			}
			else if (pDragGesture.Phase == ContinuousGesturePhase.Finished)
			{
				isUGUITouched = false;
			}
		}
		//鞋子的位置
		Vector3 mMainCameraNearShoesPos = new Vector3(-0.1f, 0.57f, 0.919f);
		//最近时候头部的位置
		Vector3 mMainCameraNearHeadPos = new Vector3(-0.145f, 1.492f, 0.919f);
		//最近时候，镜头的位置（人动，相机的中心点会有移动，但距离相对不变）
		Vector3 mMainCameraNearPos = new Vector3(-0.145f, 1.492f, 0.919f);
		//这个是指人在身上换装时的位置
		Vector3 mMainCameraFarPos = new Vector3(-0.38f, 1.440f, 2.86f);

		/// <summary>
		/// InitCamera overwrites these. CheckCameraPosY uses them, while DragCheckY takes its
		/// bounds from the near and shoes positions instead.
		/// </summary>
		float Drag_Max_Y = 1.492f;
		float Drag_Min_Y = 0.57f;

		/// <summary>
		/// Far position minus the current near target, set only by ResetCameraDir on category
		/// clicks.
		/// </summary>
		Vector3 m_CameraMoveDir;

		private void ResetCameraAndCharacterTrans()
		{
			ResetCameraDir();

			FaceToCamera();
			// Shoes zoom to the feet, accessories and hair decorations to the head, and every
			// other category returns to the whole-body far view.
			if (m_CurCategory == "shoes")
			{
				CCAction.Move(m_MainCamera.gameObject, mMainCameraNearShoesPos, 0.8f, LeanTweenType.easeInOutQuad);
			}
			else if (m_CurCategory == "accessories" || m_CurCategory == "hairdeco")
			{
				CCAction.Move(m_MainCamera.gameObject, mMainCameraNearHeadPos, 0.8f, LeanTweenType.easeInOutQuad);
			}
			else
			{
				CCAction.Move(m_MainCamera.gameObject, mMainCameraFarPos, 0.8f, LeanTweenType.easeInOutQuad);
			}
		}

		/// <summary>
		/// Clamps value between x and y in either order: value 3 with bounds 2.86 and 1.215 gives
		/// 2.86.
		/// </summary>
		private float CheckValue(float value, float x, float y)
		{
			float v1 = 0f, v2 = 0f;
			if (x > y)
			{
				v1 = y;
				v2 = x;
			}
			else
			{
				v1 = x;
				v2 = y;
			}
			value = Mathf.Clamp(value, v1, v2);
			return value;
		}

		private void CheckCameraPosY()
		{
			// tTemp is 0 at the far z and 1 at the near z. With the ballet values, far z 2.86 and
			// near z 1.215, a camera z of 2.0375 gives 0.5. Y is then clamped to 1.44 minus 0.72
			// times 0.5, so between 1.08 and 1.44. At the far end the band shrinks to the far Y
			// alone.
			float tTemp = (mMainCameraFarPos.z - m_MainCamera.transform.position.z) / (mMainCameraFarPos.z - mMainCameraNearPos.z);
			float yValue = m_MainCamera.transform.position.y;
			float yK = Drag_Max_Y - Drag_Min_Y;
			float yMax = Drag_Max_Y - (1 - tTemp) * (Drag_Max_Y - mMainCameraFarPos.y);
			float yMin = yMax - yK * tTemp;
			yValue = Mathf.Clamp(yValue, yMin, yMax);
			CCPosition.Set_Y(m_MainCamera.transform, yValue);
		}

		private void DragCheckY()
		{
			//this is almost exactly the same as CheckCameraPosY, but in a different approach.
			float distanceTotal = mMainCameraFarPos.z - mMainCameraNearPos.z;
			// Ballet example: a local z of 2.0375 leaves half the distance, so maxY is 1.44 plus 0
			// and minY is 1.44 plus (0.682 - 1.44) times 0.5, which is 1.061.
			float distanceRemaining = mMainCameraFarPos.z - m_MainCamera.transform.localPosition.z;
			float maxYOffset = (mMainCameraNearPos.y - mMainCameraFarPos.y) * distanceRemaining / distanceTotal;
			float minYOffset = (mMainCameraNearShoesPos.y - mMainCameraFarPos.y) * distanceRemaining / distanceTotal;
			float maxY = maxYOffset + mMainCameraFarPos.y;
			float minY = minYOffset + mMainCameraFarPos.y;
			float currentY = Mathf.Clamp(m_MainCamera.transform.localPosition.y, minY, maxY);
			m_MainCamera.transform.SetLocal_Y(currentY);
		}

		private void ResetCameraDir()
		{
			// Must run after m_CurCategory changes, since GetNearPos reads it.
			m_CameraMoveDir = mMainCameraFarPos - GetNearPos();
		}

		private Vector3 GetNearPos()
		{
			if (m_CurCategory == "shoes")
			{
				return mMainCameraNearShoesPos;
			}
			return mMainCameraNearPos;
		}

		public void FaceToCamera()
		{
			if (m_CurRole != null)
			{
				CCAction.Stop(m_CurRole.gameObject);
				// Y is zeroed so the character turns only about the vertical axis.
				Vector3 tVec = m_MainCamera.transform.position - m_CurRole.transform.position;
				tVec.y = 0;
				Quaternion tNewQuaternion = Quaternion.LookRotation(tVec);
				float tAngle = Quaternion.Angle(m_CurRole.transform.rotation, tNewQuaternion);
				// Turns shorter than 0.1 degrees are skipped. The duration scales with the angle,
				// so a 90-degree turn takes 0.25 seconds.
				if (tAngle > 0.1f)
				{
					LeanTween.rotateY(m_CurRole.gameObject, tNewQuaternion.eulerAngles.y, tAngle / 360f).setEase(LeanTweenType.easeOutQuad);
				}
			}
		}
		#endregion
		#region IsComplete

		protected override void SceneComplete()
		{
			if (recordStateModel.FlowStep < 5)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_28_DressUp_Completed");

				GameFlurry.DeltaDNA_TutorialStepCompleted("DU_complete", 20);
			}

			base.SceneComplete();
		}
		public override int GetSceneCompleteXP()
		{
			// The XP value comes from the shared episode plan data.
			return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_MU_DU_Hair;
		}


		protected override void SceneCompleteFinished()
		{
			// The first-time branch sets FlowStep to 5 after the base finishes, then goes to the
			// map.
			base.SceneCompleteFinished();

			if (recordStateModel.FlowStep < 5)
			{
				recordStateModel.FlowStep = 5;

                GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
                GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;

				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}
		#endregion

		void PlayDressEffect(string pCategoryID)
		{
			// Removes any effect still attached under the shared name before choosing a new one.
			Transform particle = m_CurRole.transform.Find (tParticlesystem);
			if (particle) {
				Destroy (particle.gameObject);
			}

			string effect = string.Empty;
            switch (pCategoryID)
            {
                case "shoes":
                    effect = "Particle_shoes";
                    break;

                case "top":
				case "leotards":
				case "jackets":
                    effect = "Particle_top";
                    break;

                case "bottom":
				case "tights":
				case "skirts":
                    effect = "particle_bottom";
                    break;

                case "suittop":
				case "dress":
                    effect = "Particle_suit";
                    break;

                default:
                    break;
            }

			if (string.IsNullOrEmpty(pCategoryID))
            {
                return;
            }

			if (mEffectObject != null)
			{
				Destroy(mEffectObject);
				mEffectObject = null;
			}
			mEffectObject = TallenorLoad.InstantiateOrCreate(effect, m_CurRole.transform, TallenorLoad.TransStayOption.Local);
			// The rename lets the Find at the top of the next call locate this object.
			mEffectObject.name = tParticlesystem;
		}

        void PlayCharacterAnimation(CCAnimationData animData)
        {
			if (animData != m_CurRole.Animation.CurrAnimData)
			{
				m_CurRole.Animation.Play(animData);
			}
        }

		protected override void OnBackButtonClick()
		{

            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;

			// During the first-time flow the back button leads to the cover page rather than the
			// map.
			if (recordStateModel.FlowStep < 5)
			{
				TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			}
			else
			{
				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}

		[Inject] public DragGestureSignal dragGestureSignal {get;set;}

		public override IEnumerator ShowCharacterEnterScene(DialogueID id)
		{
			// The dressup UI panel is hidden while a character dialogue shows and restored when it
			// ends.
			yield return StartCoroutine(GetComponent<TallenorDressupUIControl>().HideUIPanel());
		}

		public override IEnumerator HideCharacterEnterScene(DialogueID id)
		{
			yield return StartCoroutine(GetComponent<TallenorDressupUIControl>().ShowUIPanel());
		}

	}
}
