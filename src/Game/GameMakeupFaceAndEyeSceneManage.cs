/*
 * Runs the face-and-eye makeup scene. It prepares the role by resetting the head and eyelash
 * textures, hiding the glasses, necklace, elbow and headdress items and playing a close-eye intro,
 * then hands control to MakeupNewControl and GameMakeupUIControl after a 0.3 s delay. Injected
 * signals drive the rest: a finger-down records whether the UI collider was hit, drags turn the
 * role, pinches slide the camera between the near and far positions, and category clicks or item
 * drags turn the role toward the camera, zoom, switch facial animations and start the position
 * guide. PlayEnd restores the hidden items and multi-touch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenmeNia;

namespace Game
{
	public class GameMakeupFaceAndEyeSceneManage : GameGenericSceneBase
	{
		/// <summary>
		/// Wired to OnMakeUpItemPaint, which reacts only to eyelash painting.
		/// </summary>
		[Inject]
		public TallenorMakeupPaintSignal makeupPaintSignal { get; set; }
		/// <summary>
		/// Wired to OnItemEndDrag, which undoes what OnMakeupItemStartDrag set up.
		/// </summary>
		[Inject]
		public TallenorMakeupPaintEndSignal tallenorMakePaintEndSignal { get; set; }

		[Inject]
		public DownEventSignal m_DownSingal { get; set; }
		[Inject]
		public DragGestureSignal dragGestureSignal { get; set; }
		[Inject]
		public PinchGestureSignal pinchGestureSignal { get; set; }

		[Inject]
		public MakeupCategoryClickSignal makeupCategoryBtnClickSignal { get; set; }
		[Inject]
		public MakeupItemDragStartSignal makeupItemBtnStartDragSignal { get; set; }
		[Inject]
		public MakeupGlobalData makeupGlobalData { get; set; }

		/// <summary>
		/// Fetched from this GameObject in init() after the 0.3 s wait, so it is null until then;
		/// PlayEnd calls Clear on it.
		/// </summary>
		private MakeupNewControl m_MakeupControl;
		[SerializeField]
		private MakeupEffectControl m_EffectControl;
		/// <summary>
		/// Created anew in each initCharacter and handed to the role's animation; its switch flag
		/// is turned off while face-area items are dragged.
		/// </summary>
		private MakeupAnimationData CurAniData;
		/// <summary>
		/// Last item dragged; OnMakeUpItemPaint reads its DragTarget position to choose the left or
		/// right eye.
		/// </summary>
		private MakeupItemButton curDragButton;
		/// <summary>
		/// Which eye the eyelash animation targets; OnItemEndDrag resets it to false, so the next
		/// eyelash drag starts from the left side.
		/// </summary>
		private bool OnRightSide;

		[SerializeField]
		private TallenorSceneID m_NextScene;
		/// <summary>
		/// Destroyed in SceneComplete, after which Unity's null check treats it as null and the
		/// guide methods return early.
		/// </summary>
		[SerializeField]
		private MakeupGuideControl m_Controller;

		/// <summary>
		/// Defaults that Clean copies pixel by pixel onto fresh textures, so painting never writes
		/// into these assets.
		/// </summary>
		[SerializeField]
		protected Texture2D m_HeadTexture;
		[SerializeField]
		protected Texture2D m_HeadDetailLayer;
		[SerializeField]
		protected Texture2D m_HeadUV2;
		[SerializeField]
		protected Texture2D m_EyelashTexture;

		[SerializeField]
		private Image m_BackButtonImage;
		[SerializeField]
		private TallenorUITweenScaleButton m_Vbutton;

		[SerializeField]
		private Collider m_UICollider;

		protected override void Start()
		{
			base.Start();
			// Multi-touch stays off for the whole scene and is turned back on in PlayEnd.
			Input.multiTouchEnabled = false;
		}

		protected override void initCharacter()
		{
			base.initCharacter();
			m_CurRole.gameObject.SetActive(true);
			// Textures are reset before the role animates or any item can paint.
			Clean();
			CurAniData = new MakeupAnimationData();
			m_CurRole.Animation.SetAnimatorController("Makeup_animator");
			m_CurRole.Animation.SetAnimationData(CurAniData);
			m_CurRole.Animation.SetCrossEnable(false);
			// Face-covering accessories are hidden here and shown again in PlayEnd.
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, false);
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, false);
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, false);
			StartCoroutine(init());
			// With a hat, the headdress category is hidden and the hair swapped for its no-hat
			// form; PlayEnd reverses both.
			if (shapingRoleData.IsHasHat(m_CurRole))
			{
				m_CurRole.Dress.SetDressItemsActiveByCategory("headdress", false);
				shapingRoleData.SetHairRemoveHat(m_CurRole);
			}
		}

		/// <summary>
		/// Closes the eyes and turns the role to -6 degrees, then after 0.3 s sets up the makeup
		/// control with the body before building the UI. The UI's first category dispatch therefore
		/// finds MakeupNewControl ready.
		/// </summary>
		private IEnumerator init()
		{
			m_CurRole.Animation.Play("face_close_eye");
			m_CurRole.transform.localEulerAngles = new Vector3(0, -6f, 0);
			yield return new WaitForSeconds(0.3f);
			m_MakeupControl = GetComponent<MakeupNewControl>();
			m_MakeupControl.Init(m_CurRole.Body);
			m_CurRole.Animation.Play("face_standby");
			m_CurRole.Animation.SetAutoSwithEnable(true);
			GetComponent<GameMakeupUIControl>().Init();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			m_DownSingal.AddListener(OnSceneDown);
			dragGestureSignal.AddListener(OnSceneDrag);
			pinchGestureSignal.AddListener(OnScenePinch);

			makeupCategoryBtnClickSignal.AddListener(OnMakeupCategoryClick);
			makeupItemBtnStartDragSignal.AddListener(OnMakeupItemStartDrag);
			tallenorMakePaintEndSignal.AddListener(OnItemEndDrag);
			makeupPaintSignal.AddListener(OnMakeUpItemPaint);
		}

		/// <summary>
		/// Mirrors AddListeners, with the base removal done last.
		/// </summary>
		protected override void RemoveListeners()
		{
			m_DownSingal.RemoveListener(OnSceneDown);
			dragGestureSignal.RemoveListener(OnSceneDrag);
			pinchGestureSignal.RemoveListener(OnScenePinch);

			makeupCategoryBtnClickSignal.RemoveListener(OnMakeupCategoryClick);
			makeupItemBtnStartDragSignal.RemoveListener(OnMakeupItemStartDrag);
			tallenorMakePaintEndSignal.RemoveListener(OnItemEndDrag);
			makeupPaintSignal.RemoveListener(OnMakeUpItemPaint);
			base.RemoveListeners();
		}

		protected override void SceneComplete()
		{
			base.SceneComplete();
			makeupGlobalData.sceneFinished = true;
			Destroy(m_Controller.gameObject);
		}

		protected override void PlayEnd()
		{
			base.PlayEnd();
			Input.multiTouchEnabled = true;
			m_MainController.popManager.CloseAllModals();
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, true);
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, true);
			m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, true);
			m_MakeupControl.Clear();
			if (shapingRoleData.IsHasHat(m_CurRole))
			{
				m_CurRole.Dress.SetDressItemsActiveByCategory("headdress", true);
				shapingRoleData.SetHatRemoveHair(m_CurRole);
			}
		}

		//UI Control
		private bool isUGUITouched = false;

		private void OnSceneDown(FingerDownEvent downEvent)
		{
			// Evaluated once per touch; drag and pinch updates are ignored while it is true, and
			// the drag's Ended phase clears it.
			isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera,m_UICollider); //得到是不是UI触碰
		}

		private void OnSceneDrag(DragGesture pDragGesture)
		{
			switch (pDragGesture.Phase)
			{
			case ContinuousGesturePhase.Started:
				break;
			case ContinuousGesturePhase.Updated:
				{
					if (!isUGUITouched && !LeanTween.isTweening(m_CurRole.gameObject))
					{
						// Half a degree per pixel: a 20-pixel drag to the right turns the role by
						// -10 degrees. Skipped while a LeanTween face-to-camera turn is running.
						m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
					}
				}
				break;
			case ContinuousGesturePhase.Ended:
				isUGUITouched = false;
				break;
			default:
				break;
			}
		}

		private void OnScenePinch(PinchGesture pPinchGesture)
		{
			switch (pPinchGesture.Phase)
			{
			case ContinuousGesturePhase.Started:
				// Stops any running camera action so it cannot fight the pinch.
				CCAction.Stop(Camera.main.gameObject);
				break;
			case ContinuousGesturePhase.Updated:
				{
					if (!isUGUITouched)
					{
						Vector3 pCameraPos = Camera.main.transform.localPosition;
						// Moves the camera along the far-minus-near line. With the defaults that
						// vector is (0,0,0.3), so a Delta of 10 at deltaTime 0.02 subtracts
						// 0.3*10*0.02*0.15 = 0.009 from z, bringing the camera nearer.
						pCameraPos -= (m_CameraFarPos - m_CameraNearPos) * pPinchGesture.Delta * Time.deltaTime * 0.15f;

						// Clamps each axis into the box spanned by the near and far positions; x
						// and y are equal in both defaults, so only z can change.
						pCameraPos.x = CheckValue(pCameraPos.x,m_CameraNearPos.x,m_CameraFarPos.x);
						pCameraPos.y = CheckValue(pCameraPos.y,m_CameraNearPos.y,m_CameraFarPos.y);
						pCameraPos.z = CheckValue(pCameraPos.z,m_CameraNearPos.z,m_CameraFarPos.z);

						Camera.main.transform.position = pCameraPos;
					}
				}
				break;
			case ContinuousGesturePhase.Ended:
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Clamps value between x and y whichever is smaller, e.g. CheckValue(0.9, 0.51, 0.81)
		/// gives 0.81 and CheckValue(0.4, 0.81, 0.51) gives 0.51.
		/// </summary>
		private float CheckValue(float value,float x,float y)
		{
			float min = 0;
			float max = 0;
			if (x > y)
			{
				min = y;
				max = x;
			}
			else
			{
				min = x;
				max = y;
			}
			
			value = Mathf.Clamp(value, min, max);

			return value;
		}
		//Category And Items

		private void OnMakeupCategoryClick (MakeupCategoryButton pButton)
		{
			// A category click always zooms out to the far position and stores the category for
			// CameraCharacter's guide.
			MakeCharacterFaceToCamera();
			ZoomCameraToCharacter(false);
			category = pButton.CategoryData.Category;
		}
		private void OnMakeupItemStartDrag (MakeupItemButton pButton)
		{
			// Painting items with m_Index 8 or less use PattingFaceToCamera, which turns only past
			// 90 degrees; every other item turns fully to the camera.
			if(pButton.MakeupItemData.Category != TallenorMakeupCategory.Painting)
				MakeCharacterFaceToCamera();
			else if(pButton.MakeupItemData.m_Index > 8)
				MakeCharacterFaceToCamera();
			else
				PattingFaceToCamera();
			// Stored before painting starts, since OnMakeUpItemPaint reads this button's drag
			// target.
			curDragButton = pButton;
			ZoomCameraToCharacter(true);
			PlayCharacterAnimation(pButton.MakeupItemData.Category, true);
			PlayGuide(pButton);
		}

		private void OnItemEndDrag (TallenorMakeupCategory _category)
		{
			PlayCharacterAnimation(_category, false);
			StopGuide();
			// So the next eyelash drag re-evaluates the side from the left.
			OnRightSide = false;
		}

		protected override void OnButtonClickWithButtonName (TallenorUINormalButton button, string pButtonName)
		{
			base.OnButtonClickWithButtonName(button, pButtonName);
		}

		protected override void OnButtonClickWithButtonId (TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			base.OnButtonClickWithButtonId(button, buttonID);
		}

		//Role Animation Control
		private bool close;

		/// <summary>
		/// Called with OnStart true on drag start and false on drag end. Face-area categories hold
		/// face_standby and block CurAniData switching; Eyelash pauses auto switching; Eyeline and
		/// Eyeshadow close the eyes. Categories not listed do nothing.
		/// </summary>
		public void PlayCharacterAnimation(TallenorMakeupCategory _category, bool OnStart)
		{
			if(OnStart)
			{
				switch (_category)
				{
					case TallenorMakeupCategory.Eyebrow:
					case TallenorMakeupCategory.Eyecolor:
					case TallenorMakeupCategory.Lipgloss:
					case TallenorMakeupCategory.Lipstick:
					case TallenorMakeupCategory.Cheek:
					case TallenorMakeupCategory.Painting:
						// Standby is replayed only when not already current, so an ongoing standby
						// is not restarted.
						if (!m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).IsName("face_standby"))
						{
							m_CurRole.Animation.Play ("face_standby");
						}
						CurAniData.SetEnableSwitch (false);
						break;
					case TallenorMakeupCategory.Eyelash:
						m_CurRole.Animation.SetAutoSwithEnable (false);
						break;
					case TallenorMakeupCategory.Eyeline:
					case TallenorMakeupCategory.Eyeshadow:
						// Marks that this drag closed the eyes, so the end branch plays
						// face_open_eye only in that case.
						close = true;
						m_CurRole.Animation.Play ("face_close_eye");
						m_CurRole.Animation.SetAutoSwithEnable (false);
						break;
				}
			}
			else
			{
				switch (_category)
				{
					case TallenorMakeupCategory.Eyebrow:
					case TallenorMakeupCategory.Eyecolor:
					case TallenorMakeupCategory.Lipgloss:
					case TallenorMakeupCategory.Lipstick:
					case TallenorMakeupCategory.Cheek:
					case TallenorMakeupCategory.Painting:
					CurAniData.SetEnableSwitch (true);
					break;
				case TallenorMakeupCategory.Eyelash:
						// Advances to the next animation before auto switching resumes.
						m_CurRole.Animation.SwitchAnimation ();
						m_CurRole.Animation.SetAutoSwithEnable (true);
						break;
					case TallenorMakeupCategory.Eyeline:
					case TallenorMakeupCategory.Eyeshadow:
						if(close)
						{
							close = false;
							m_CurRole.Animation.Play ("face_open_eye");
						}
						m_CurRole.Animation.SetAutoSwithEnable (true);
						break;
				}
			}
		}

		//Motion

		[SerializeField]
		private Vector3 m_CameraNearPos = new Vector3(-0.06f, 1.092f, 0.51f);
		/// <summary>
		/// Far differs from near only by 0.3 in z; both bound the zoom tween and the pinch clamp.
		/// </summary>
		[SerializeField]
		private Vector3 m_CameraFarPos = new Vector3(-0.06f, 1.092f, 0.81f);

		/// <summary>
		/// Last clicked category, used by CameraCharacter for the guide.
		/// </summary>
		private TallenorMakeupCategory category;

		/// <summary>
		/// Public counterpart of a category click that can zoom either way and also starts the
		/// category-level guide.
		/// </summary>
		public void CameraCharacter(bool zoomIn)
		{
			MakeCharacterFaceToCamera();
			ZoomCameraToCharacter(zoomIn);
			PlayGuide(category);
		}

		public void MakeCharacterFaceToCamera()
		{
			CCAction.Stop(m_CurRole.gameObject);
			// y is dropped so the role only yaws toward the camera.
			Vector3 targetShowDirection = Camera.main.transform.position - m_CurRole.transform.position;
			targetShowDirection.y = 0;
			Quaternion toRot = Quaternion.LookRotation(targetShowDirection);
			float angle = Quaternion.Angle(m_CurRole.transform.rotation, toRot);
			if (angle > 0.1f)
			{
				// Takes angle/360 seconds: 90 degrees lasts 0.25 s, 180 degrees 0.5 s. Turns under
				// 0.1 degree are skipped.
				LeanTween.rotateY(m_CurRole.gameObject, toRot.eulerAngles.y, angle / 360f).setEase(LeanTweenType.easeOutQuad);
			}
		}
		public void PattingFaceToCamera()
		{
			CCAction.Stop(m_CurRole.gameObject);
			Vector3 targetShowDirection = Camera.main.transform.position - m_CurRole.transform.position;
			targetShowDirection.y = 0;
			Quaternion toRot = Quaternion.LookRotation(targetShowDirection);
			float angle = Quaternion.Angle(m_CurRole.transform.rotation, toRot);
			// Same turn as MakeCharacterFaceToCamera, but only when the role is more than 90
			// degrees away.
			if (angle > 90f)
			{
				LeanTween.rotateY(m_CurRole.gameObject, toRot.eulerAngles.y, angle / 360f).setEase(LeanTweenType.easeOutQuad);
			}
		}

		private void ZoomCameraToCharacter(bool zoomIn)
		{
			Transform targetCamera = Camera.main.transform;
			CCAction.Stop(targetCamera.gameObject);

			Vector3 targetPosition = zoomIn ? m_CameraNearPos : m_CameraFarPos;

			float dis = Vector3.Distance(targetPosition, targetCamera.localPosition);
			if (dis > 0.01f)
			{
				// Takes dis/0.25 seconds, so the full 0.3 near-to-far gap lasts 1.2 s.
				LeanTween.moveLocal(targetCamera.gameObject, targetPosition, dis / 0.25f).setEase(LeanTweenType.easeOutQuad);
			}

			// The effect state is set even when the camera was already in place and no tween ran.
			if (zoomIn)
			{
				m_EffectControl.SetCameraState(MakeupEffectState.Near);
			}
			else
			{
				m_EffectControl.SetCameraState(MakeupEffectState.Far);
			}
		}
		//Paint

		void OnMakeUpItemPaint(Vector2 pos, TallenorMakeupCategory _category)
		{
			if (_category != TallenorMakeupCategory.Eyelash)
				return;

			bool state = true;
			// Hysteresis on the drag target's x: from the left side it switches right once x
			// reaches -15; from the right it switches back only below -130. Between those values
			// the current side is kept.
			if (OnRightSide) 
			{
				if (curDragButton.DragTarget.localPosition.x + 130f < 0)
					state = false;
			} 
			else 
			{
				if (curDragButton.DragTarget.localPosition.x + 15f < 0)
					state = false;
			}
			// True exactly when the computed side differs from the current one.
			if((OnRightSide && !state)||(!OnRightSide && state))
			{
				OnRightSide = state;
				// A one-shot lead-in clip for the chosen side, followed by its looping clip.
				CCAnimationData face_animation = new CCAnimationData(OnRightSide ? "face_eyeblack_right" : "face_eyeblack_left","",WrapMode.Once);
				CCAnimationData face_eyeblack_right_loop = new CCAnimationData(OnRightSide ? "face_eyeblack_right_loop" : "face_eyeblack_left_loop","",WrapMode.Loop);

				// The previous coroutine is stopped so it cannot start the old side's loop after
				// this one begins.
				if (eyelashAnimCoro != null)
				{
					StopCoroutine(eyelashAnimCoro);
					eyelashAnimCoro = null;
				}
				eyelashAnimCoro = PlayEyelashAnim(face_animation, face_eyeblack_right_loop);
				StartCoroutine(eyelashAnimCoro);
			}
		}

		IEnumerator eyelashAnimCoro;

		/// <summary>
		/// Waits for the lead-in clip, bakes the eyelash collider in that pose, then loops and
		/// clears the handle.
		/// </summary>
		IEnumerator PlayEyelashAnim (CCAnimationData face_animation,CCAnimationData face_eyeblack_right_loop)
		{
			yield return m_CurRole.Animation.StartPlay(face_animation);
			BakeEyelashMesh ();
			m_CurRole.Animation.Play(face_eyeblack_right_loop);
			eyelashAnimCoro = null;
		}

		void BakeEyelashMesh()
		{
			// Bakes the current skinned pose into a new Mesh for a MeshCollider, adding one when
			// missing, so the collider follows the posed eyelashes.
			SkinnedMeshRenderer skinnedMeshRenderer = m_CurRole.Body.GetRenderer (TallenorRoleRendererID.Eyelash);
			MeshCollider meshCollider = skinnedMeshRenderer.GetComponent<MeshCollider>();

			if (meshCollider == null) {
				meshCollider = skinnedMeshRenderer.gameObject.AddComponent<MeshCollider> ();
			}
			Mesh mesh = new Mesh();
			skinnedMeshRenderer.BakeMesh(mesh);
			meshCollider.sharedMesh = mesh;
		}
		//Guide
		public void PlayGuide (MakeupItemButton pButton)
		{
			Debug.LogError (makeupGlobalData.sceneFinished + "  " + (m_Controller == null));
			if (m_Controller == null) {
				return;
			}
			m_Controller.PlayPosGuide (pButton.MakeupItemData.Category, pButton.MakeupItemData.m_Index);
		}

		public void PlayGuide (TallenorMakeupCategory category)
		{
			if (m_Controller == null)
			return;
			// -1 asks the guide for the category rather than a specific item.
			m_Controller.PlayPosGuide (category, -1);
		}

		public void StopGuide ()
		{
			if (m_Controller == null)
				return;
			m_Controller.Stop ();
		}

		public void Clean()
		{
			GameObject headGO = m_CurRole.Body.GetRenderer (TallenorRoleRendererID.Head).gameObject;
			//clean
			ResetTexture(m_HeadTexture, headGO, "_MainTex");
			ResetTexture(m_HeadDetailLayer, headGO, "_DetailTex1");
			ResetTexture(m_HeadUV2, headGO, "_DetailTex2");

			GameObject eyelashGO = m_CurRole.Body.GetRenderer (TallenorRoleRendererID.Eyelash).gameObject;
			//clean
			ResetTexture(m_EyelashTexture, eyelashGO, null);
		}

		/// <summary>
		/// Does nothing for a null default. Otherwise it builds an ARGB32 copy without mipmaps and
		/// uploads it with Apply. The copy goes on the first SkinnedMeshRenderer found under the
		/// target, using the renderer's own material instance.
		/// </summary>
		private void ResetTexture(Texture2D _DefaultTexture, GameObject _targetGO, string layer = null)
		{
			if (_DefaultTexture != null)
			{
				Texture2D texture = new Texture2D(_DefaultTexture.width, _DefaultTexture.height, TextureFormat.ARGB32, false);
				texture.SetPixels32(_DefaultTexture.GetPixels32());
				texture.Apply();
				SkinnedMeshRenderer skinnedMeshRenderer = _targetGO.GetComponentInChildren<SkinnedMeshRenderer>();
				if (string.IsNullOrEmpty(layer))
				{
					skinnedMeshRenderer.material.mainTexture = texture;
				}
				else
				{
					skinnedMeshRenderer.material.SetTexture(layer, texture);
				}
			}
		}

		protected override void OnBackButtonClick()
		{
			base.OnBackButtonClick();
		}

		private void PlayVButtonPop()
		{
			m_Vbutton.PlayTweenScale();
		}

		public override int GetSceneCompleteXP()
		{
			// Scene XP comes from the episode plan data, not from anything done in this scene.
			return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_MU_DU_Hair;
		}
	}
}
