/*
 * Dress-choice panel for the club. Create loads the prefab under a parent and calls Init, which
 * sizes the item scroll, hides the done button and slides the panel in. HideDressUI slides the
 * panel back out. The first outfit pick pops the done button in and leaves it pulsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;

namespace Game
{
    public class GameClubDressUIControl : GameView
    {
        private const string ClubDressUIPath = "Panel_ChooseDress";

        [Inject]
        public GameClubItemBtnClickSignal clubItemBtnClickSignal { get; set; }

        [SerializeField]
        TallenorScrollControl m_DressItemScroll;

        [SerializeField]
        GameObject m_DressUIPanel;

        [SerializeField]
        GameObject m_ClubDressDone;

        protected override void AddListeners()
        {
            base.AddListeners();
            clubItemBtnClickSignal.AddListener(OnClubDressItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            clubItemBtnClickSignal.RemoveListener(OnClubDressItemBtnClick);
        }

        public static GameClubDressUIControl Create(Transform parent)
        {
            var go = TallenorLoad.Instantiate<GameClubDressUIControl>(ClubDressUIPath, parent, TallenorLoad.TransStayOption.Local);
            go.Init();
            return go;
        }

        void Init()
        {
            float ratio = gameObject.GetComponent<SetCanvasBounds>().GetLandscapeRatio();
            // Scroll width is half the parent width scaled by the landscape ratio, plus 190; a
            // 1334-wide parent with ratio 1 gives 667 + 190 = 857.
            m_DressItemScroll.GetComponent<RectTransform>().SetWidth((gameObject.GetComponentInParent<RectTransform>().GetWidth()) * ratio / 2 + 240 - 50);
            m_ClubDressDone.SetActive(false);

            StartCoroutine(ShowDressUI());
        }

        IEnumerator ShowDressUI()
        {
            TallenorMainController.Instance.TouchEnable = false;
            // Touch stays off for the 0.8 s slide; the panel ends at local x -240, and HideDressUI
            // moves it out to 825.
            LeanTween.moveLocalX(m_DressUIPanel, -240, 0.8f);
            yield return new WaitForSeconds(0.8f);
            TallenorMainController.Instance.TouchEnable = true;
        }

        public IEnumerator HideDressUI()
        {
            TallenorMainController.Instance.TouchEnable = false;
            // Cancelling first stops the looping pulse started on the first pick, so it doesn't
            // run alongside the shrink tween.
            LeanTween.cancel(m_ClubDressDone);
            LeanTween.scale(m_ClubDressDone, Vector3.zero, 0.3f).setOnComplete(()=> {
                m_ClubDressDone.SetActive(false);
            });
            LeanTween.moveLocalX(m_DressUIPanel, 825, 0.8f);
            yield return new WaitForSeconds(0.8f);
            TallenorMainController.Instance.TouchEnable = true;
        }

        void OnClubDressItemBtnClick(GameClubDressItemData itemData)
        {
            // Only a pick made while the done button is hidden starts the pop-in; later picks
            // leave the running pulse alone.
            if (!m_ClubDressDone.activeSelf)
            {
                m_ClubDressDone.transform.localScale = Vector3.zero;
                m_ClubDressDone.SetActive(true);
                LeanTween.scale(m_ClubDressDone, Vector3.one, 0.3f).setOnComplete(() => {
                    LeanTween.scale(m_ClubDressDone, Vector3.one * 1.1f, 1f).setLoopPingPong();
                });
            }
        }
    }
}
