/*
 * Runs the cover shoot scene. It opens the start popup once, then takes three photos in the order
 * CS_Cover_01, 02, 03 through its CoverShootPhotoView children. After each shot the camera moves
 * to a new position, and after the third the result popup opens. The PhotoID-to-view dictionary
 * also supplies sprites and file paths to the result popup. Retry clears every view and starts
 * again from the first shot. At scene end, any temp files the views still point to are deleted.
 */
using UnityEngine;
using System;
using System.Collections;
using TabTale;
using ZenmeNia;
using System.Collections.Generic;
using System.IO;


namespace Game
{
    public class CoverShootSceneManager : GameGenericSceneBase
    {
        /// <summary>
        /// Makes sure the start popup opens only once, whether scene start or a purchase triggers
        /// it.
        /// </summary>
        private bool isFirstPopOpen = false;
        [Inject]
        public SaveImageSignal m_SavePhotoSingal { get; set; }

        [Inject]
        public CSRetrySingal csRetrySingal { get; set; }

        [SerializeField]
        private RectTransform m_Camera_White;
        

        private string Popup_Start = "cover_start";
        private string Popup_Result = "cover_result";
        private string m_SavePath;
        /// <summary>
        /// Built in Start; Add throws on a duplicate PhotoID, and lookups throw if any of the three
        /// IDs is missing.
        /// </summary>
        private Dictionary<CoverPhotoID, CoverShootPhotoView> m_ShotViewDict;
        private CoverShootPhotoView m_CurShootView;
        private CoverShootCameraControl m_CameraControl;
        [SerializeField]
        private GameObject m_CameraEffect;
        [SerializeField]
        private GameObject m_ShotButton;

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CurRole.Animation.SetAnimationData(new CoverShootAnimData());
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_CurRole.gameObject.SetActive(true);
            m_CurRole.Animation.SetAnimatorController("coverShootAim_animator");
            m_CurRole.Animation.Play("du_standby1");
        }
        
        protected override void AddListeners()
        {
            base.AddListeners();
            m_SavePhotoSingal.AddListener(SetSavePath);
            csRetrySingal.AddListener(RetryGame);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            m_SavePhotoSingal.RemoveListener(SetSavePath);
            csRetrySingal.RemoveListener(RetryGame);
        }

        /// <summary>
        /// Sends the camera back to position 0 and enables only the first view. m_CurShootView is
        /// left on CS_Cover_03, which GetNextShootView maps back to CS_Cover_01.
        /// </summary>
        private void RetryGame()
        {
            TallenorMainController.ShowPopup(Popup_Start);

            m_ShotButton.SetActive(true);
            m_CameraControl.MoveIn(0);
            foreach (CoverShootPhotoView _view in m_ShotViewDict.Values)
            {
                _view.ClearImage();
                _view.SetSelectedEnable(false);
            }
            m_ShotViewDict[CoverPhotoID.CS_Cover_01].SetSelectedEnable(true);
        }

        protected override void Start()
        {
            base.Start();
            m_CameraControl = GetComponentInChildren<CoverShootCameraControl>();

            m_ShotViewDict = new Dictionary<CoverPhotoID, CoverShootPhotoView>();
            CoverShootPhotoView[] _shotViewArrary = GetComponentsInChildren<CoverShootPhotoView>();
            foreach (CoverShootPhotoView _view in _shotViewArrary)
            {
                m_ShotViewDict.Add(_view.PhotoID, _view);
            }
            m_ShotViewDict[CoverPhotoID.CS_Cover_01].SetSelectedEnable(true);
           
        }

        protected override void PlayEnd()
        {
            base.PlayEnd();
            DeleteTempFile();
            TallenorMainController.Instance.popManager.CloseAllModals();
        }

        protected override void OnSceneStart()
        {
            base.OnSceneStart();
            if(!isFirstPopOpen)
            {
                TallenorMainController.ShowPopup(Popup_Start);
                isFirstPopOpen = true;
            }
            
        }

        protected override void OnPurchased()
        {
            base.OnPurchased();
            // After a purchase, opens the start popup only if the scene is unlocked and the popup
            // has not been shown yet.
            if (!m_SceneLock && !isFirstPopOpen)
            {
                TallenorMainController.ShowPopup(Popup_Start);
                isFirstPopOpen = true;
            }
        }

        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            switch (pButtonName)
            {
                case "takePhoto":
                    StartCoroutine(PhotoShot());
                    break;
                default:
                    base.OnButtonClickWithButtonName(button, pButtonName);
                    break;
            }
        }

        /// <summary>
        /// Plays a 0.1 s white flash in and a 0.1 s fade out, then waits for the view's own
        /// TakeShoot to finish before moving on.
        /// </summary>
        IEnumerator PhotoShot()
        {
            m_CameraEffect.SetActive(false);
            m_MainController.TouchEnable = false;
            LeanTween.color(m_Camera_White, Color.white, 0.1f);
            yield return new WaitForSeconds(0.1f);
            Color _color = new Color(1, 1, 1, 0);
            LeanTween.color(m_Camera_White, _color, 0.1f);
            yield return new WaitForSeconds(0.1f);

            m_CurShootView = GetNextShootView();
            yield return StartCoroutine(m_CurShootView.TakeShoot());

            m_CameraEffect.SetActive(true);

            // After 01, enables 02 and moves the camera to position 1. After 02, enables 03 and
            // moves to position 2. After 03, hides the shot button and opens the result popup.
            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
            {
                m_ShotViewDict[CoverPhotoID.CS_Cover_02].SetSelectedEnable(true);
                m_CameraControl.MoveIn(1);
            }
            else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
            {
                m_ShotViewDict[CoverPhotoID.CS_Cover_03].SetSelectedEnable(true);
                m_CameraControl.MoveIn(2);
            }
            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_03)
            {
                m_ShotButton.SetActive(false);
                TallenorMainController.ShowPopup(Popup_Result);
            }

            m_MainController.TouchEnable = true;
        }

        /// <summary>
        /// Cycles 01 to 02 to 03, then back to 01; with no shot taken yet it starts at 01.
        /// </summary>
        private CoverShootPhotoView GetNextShootView()
        {
            if (m_CurShootView == null)
                return m_ShotViewDict[CoverPhotoID.CS_Cover_01];

            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
                return m_ShotViewDict[CoverPhotoID.CS_Cover_02];

            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
                return m_ShotViewDict[CoverPhotoID.CS_Cover_03];

            return m_ShotViewDict[CoverPhotoID.CS_Cover_01];
        }

        public string GetPhotoPath(CoverPhotoID ID)
        {
            return m_ShotViewDict[ID].SavePath;
        }

        public Sprite GetPhotoSprite(CoverPhotoID ID)
        {
            return m_ShotViewDict[ID].Photo.sprite;
        }

        private void DeleteTempFile()
        {
            // Returns early when Start has not yet built the dictionary.
            if (m_ShotViewDict == null)
                return;
            foreach (KeyValuePair<CoverPhotoID, CoverShootPhotoView> keyValue in m_ShotViewDict)
            {
                // File.Exists returns false for an empty path, so views cleared by SetSavePath are
                // skipped and the saved photo survives.
                if (File.Exists(keyValue.Value.SavePath))
                {
                    File.Delete(keyValue.Value.SavePath);
                }
            }
        }

        /// <summary>
        /// Stores the saved path and blanks it on the matching view so DeleteTempFile will not
        /// remove that file at scene end.
        /// </summary>
        private void SetSavePath(string _SavePath,Action<bool> callback)
        {
            m_SavePath = _SavePath;
            foreach (KeyValuePair<CoverPhotoID, CoverShootPhotoView> v in m_ShotViewDict)
            {
                if (v.Value.SavePath == _SavePath)
                {
                    v.Value.SavePath = string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Pressing the O key opens the "TakePhotoPopup" popup.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
                TallenorMainController.ShowPopup("TakePhotoPopup");
            }
        }
    }

}
