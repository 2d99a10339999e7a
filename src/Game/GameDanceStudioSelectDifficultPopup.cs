/*
 * Animates the dance studio difficulty popup. Each option is first pushed up 768 units, then the
 * options slide down to local Y 0 one after another, 0.2 s apart. Choosing any of the three
 * difficulty buttons slides them back up the same way before the base popup closes. Touch input is
 * disabled globally while either sequence runs.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using ZenmeNiaM31;

namespace Game
{
    public class GameDanceStudioSelectDifficultPopup : TallenorGenericPopupBase
    {
        [Inject]
        public GameDanceStudioData danceStudioData { get; set; }

        [SerializeField]
        private GameObject[] m_DifficlutObjs;

        protected override void ShowPopup()
        {
            for (int i = 0; i < m_DifficlutObjs.Length; i ++) {
                // The offset is added to the current position, but Show slides to an absolute Y of
                // 0, so the options are expected to rest at Y 0.
                m_DifficlutObjs [i].transform.localPosition += new Vector3 (0, 768, 0);
            }
            StartCoroutine (Show ());
        }

        private IEnumerator Show()
        {
            TallenorMainController.Instance.TouchEnable = false;
            for (int i = 0; i < m_DifficlutObjs.Length; i ++) {
                LeanTween.moveLocalY (m_DifficlutObjs [i], 0, .3f).setEase (LeanTweenType.easeOutBack);
                yield return new WaitForSeconds (.2f);
            }
            yield return new WaitForSeconds (.1f);
            TallenorMainController.Instance.TouchEnable = true;
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
            // Each of the three names only closes the popup; nothing in this override records
            // which difficulty was picked.
            switch (buttonName) {
            case "DanceStudio_Easy":
                CloseBtnClick ();
                break;
            case "DanceStudio_Normal":
                CloseBtnClick ();
                break;
            case "DanceStudio_Difficult":
                CloseBtnClick ();
                break;
            }
        }

        protected override void CloseBtnClick()
        {
            StartCoroutine (Hide ());
        }

        private IEnumerator Hide()
        {
            TallenorMainController.Instance.TouchEnable = false;
            for (int i = 0; i < m_DifficlutObjs.Length; i ++) {
                LeanTween.moveLocalY (m_DifficlutObjs [i], 768, .3f).setEase (LeanTweenType.easeInBack);
                yield return new WaitForSeconds (.2f);
            }
            yield return new WaitForSeconds (.1f);
            TallenorMainController.Instance.TouchEnable = true;
            ClosePopup ();
        }
    }
}
