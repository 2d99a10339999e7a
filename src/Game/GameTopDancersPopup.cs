/*
 * Shows the top-dancers ranking for the finished semester, then awards the player one contest
 * ticket. Init creates the character view that feeds the portrait and fills the rows from
 * GetGradeData. The player's last report-card grade goes in the "Player" slot, with random grades
 * above and below it. When the show animation finishes, ShowEffect slides the portrait in and pops
 * a speech bubble with typewriter text. Closing runs ShowFinish once: it flies the ticket into the
 * profile icon, adds the ticket, advances the semester (and the year after a final exam) and only
 * then calls the base close. Touch input is disabled while either coroutine animates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using System.IO;

namespace Game
{
    public class GameTopDancersPopup : TallenorGenericPopupBase
    {
        [SerializeField]
        Text[] m_Names, m_Grade;
        [SerializeField]
        Image[] m_Avatar;
        [SerializeField]
        Image[] m_AvatarBG;
        [SerializeField]
        Text[] m_Ticket;

        #region Player sign
        /// <summary>
        /// Set on the first close so repeated taps do not restart ShowFinish and grant extra
        /// tickets.
        /// </summary>
        private bool m_IsCloseing = false;
        [SerializeField]
        private Transform profileTrickIcon;
        #endregion

        private GameTopDancerCharacterManage m_CharacterManage;

        [SerializeField]
        private RawImage m_PortraitImage;

        [SerializeField]
        Text m_TalkContent;
        [SerializeField]
        GameObject m_TalkBG;
        [SerializeField]
        private GameObject m_Call;

        [SerializeField]
        private Text m_NameText;
        [SerializeField]
        private Text m_FansText;
        [SerializeField]
        private Text m_TrickText;
        [SerializeField]
        private Image m_HandIcon;

        /// <summary>
        /// The player row's ticket container, assigned in Init, then animated and destroyed in
        /// ShowFinish.
        /// </summary>
        GameObject m_TickObj;

        /// <summary>
        /// File-name stem for the avatar PNG. The small and large avatar setters load the same file
        /// and differ only in the size they apply.
        /// </summary>
        private string characterAvatarImagePathForSmall = "characterAvatarImageSamll";
        private Vector2 mAvatarSmallImageSize = new Vector2(40, 40);
        private Vector2 mAvatarImageSize = new Vector2(95, 95);
        [SerializeField]
        private RectTransform[] lineRectTrans;

        [SerializeField]
        private GameObject m_EffectObj;

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }   

        [Inject]
        public GameGLDData gameGLDData { get; set; }

        protected override void Start()
        {
            Init();
            base.Start(); 
        }

        protected override void CloseBtnClick()
        {
            // Re-entry guard; see m_IsCloseing.
            if (m_IsCloseing) return;
            m_IsCloseing = true;
            StartCoroutine(ShowFinish());
        }

        IEnumerator ShowFinish()
        {
            // Touch stays disabled until just before the base close at the end of this coroutine.
            TallenorMainController.Instance.TouchEnable = false;
            float pAnimTime = 0.7f;

            m_TalkContent.gameObject.SetActive(false);
            m_Call.SetActive(false);
            LeanTween.scale(m_TalkBG.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
            yield return new WaitForSeconds(0.3f);
            LeanTween.moveLocalX(m_PortraitImage.gameObject, -1420, 0.8f);
            yield return new WaitForSeconds(0.8f);
            // Destroying the manager component triggers its OnDestroy, which frees the render
            // texture and its GameObject.
            Destroy(m_CharacterManage);
            // The "x1" label is hidden before the ticket pops to full scale.
            Text test = m_TickObj.GetComponentInChildren<Text>();
            test.gameObject.SetActive(false);
            LeanTween.scale(m_TickObj, Vector3.one, pAnimTime).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(pAnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06, false);

            // Shrinking and moving run together, so the ticket lands on the profile ticket icon at
            // one tenth of its size.
            LeanTween.scale(m_TickObj, Vector3.one * 0.1f, pAnimTime);
            LeanTween.move(m_TickObj, profileTrickIcon.position, pAnimTime);
            yield return new WaitForSeconds(pAnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07, false);
            //Destroy the base icon and play effect
            GameObject pParticleEffect = TallenorLoad.Instantiate("semester_flystar_particle", profileTrickIcon, TallenorLoad.TransStayOption.Non);
            pParticleEffect.transform.position = profileTrickIcon.position;
            Destroy(pParticleEffect, 1f);

            Destroy(m_TickObj);

            // The ticket is counted before UpdateRank so the header shows the new total.
            recordStateModel.ContestTickets++;
            UpdateRank();
            // The course is looked up for the semester just completed, before CurSemester is
            // incremented, so a final exam advances CurYear.
            GameCourse pPlayerCourse = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester);
            if (pPlayerCourse.m_IsFinalExam)
            {
                recordStateModel.CurYear++;
            }
            recordStateModel.CurSemester++;
            // Semester progress restarts at zero for the new semester.
            recordStateModel.CurSemesterPoint = 0;
            GameCenterData.Instance.SetCompleteCourseAchievements();
            FindObjectOfType<GameSemesterControl>().UpdateSemesterStatus();
            pPlayerCourse = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester);
            TallenorMainController.Instance.TouchEnable = true;
            // The base close runs only after the whole reward sequence.
            base.CloseBtnClick();
        }



        #region ===> Init

        private void Init()
        {
            m_CharacterManage = GameTopDancerCharacterManage.Create();
            // The portrait displays the live render of the offscreen character.
            m_PortraitImage.texture = m_CharacterManage.CameraRenderTexture;

            GameTopDance pTopDance = gameGlobalData.GetGradeData();
            if (pTopDance == null)
                Debug.LogError("Error !!! Data is Null.");
            // The row holding "Player" splits the table. Row 0 gets the top grade, the last row
            // the bottom grade, and the player row the report-card grade.
            int tPlayerIndex = pTopDance.m_Names.IndexOf("Player");
            int[] globalGrades = new int[m_Names.Length];
            globalGrades[0] = pTopDance.m_TopGrade;
            globalGrades[globalGrades.Length - 1] = pTopDance.m_BottomGrade;
            globalGrades[tPlayerIndex] = recordStateModel.LastGradesLevel;
            List<int> GradeList = new List<int>();
            // Rows between the top and the player draw random grades in [TopGrade,
            // LastGradesLevel]; the +1 is needed because the integer Random.Range excludes its
            // maximum.
            for (int i = 1; i < tPlayerIndex; i++)
            {
                GradeList.Add(Random.Range(pTopDance.m_TopGrade, recordStateModel.LastGradesLevel + 1));//Inside is maxValue + 1
            }
            // Repeatedly taking the Max and filling upward from the row just above the player
            // keeps the values non-increasing toward row 1. For example, with the player at index
            // 3 and draws {1, 2}, row 2 gets 2 and row 1 gets 1.
            for (int i = tPlayerIndex - 1; i >= 1; i--)
            {
                int nowGrade = GradeList.Max();
                globalGrades[i] = nowGrade;
                GradeList.Remove(nowGrade);
            }
            List<int> GradeList2 = new List<int>();
            for (int i = tPlayerIndex + 1; i < globalGrades.Length; i++)
            {
                // The integer Random.Range excludes its maximum, so these draws lie in
                // [LastGradesLevel, BottomGrade - 1].
                GradeList2.Add(Random.Range(recordStateModel.LastGradesLevel, pTopDance.m_BottomGrade));
            }

            // Fills from the second-to-last row up to the row below the player, largest first, so
            // values grow toward the bottom row, which keeps m_BottomGrade.
            for (int i = globalGrades.Length - 2; i >= tPlayerIndex + 1; i--)
            {
                int nowGrade = GradeList2.Max();
                globalGrades[i] = nowGrade;
                GradeList2.Remove(nowGrade);
            }

            // Row i reads entry i of the data list, so the list must have at least m_Names.Length
            // entries.
            for (int i = 0; i < m_Names.Length; i++)
            {
                var str = pTopDance.m_Names[i];
                // The player row shows the role name, a highlighted background, the on-disk
                // avatar, a visible "x1" ticket, pink text and a pulsing name. Its ticket
                // container becomes m_TickObj, and the effect object is moved beside it.
                if (str == "Player")
                {
                    str = gameGlobalData.curRoleInfos.name;
                    m_AvatarBG[i].SetSprite("top_dancers_avatar02", false);
                    SetSmallAvatarImage(m_Avatar[i]);
                    m_Ticket[i].text = "x1";
                    m_Ticket[i].transform.parent.gameObject.SetActive(true);
                    m_Names[i].color = new Color(1f, 0.15294117647058825f, 0.5764705882352941f, 1f);
                    m_Grade[i].color = new Color(1f, 0.15294117647058825f, 0.5764705882352941f, 1f);
                    LeanTween.scale(m_Names[i].gameObject, Vector3.one * 1.05f, 0.8f).setLoopPingPong();
                    m_TickObj = m_Ticket[i].transform.parent.gameObject;
                    m_EffectObj.transform.parent = m_TickObj.transform.parent;
                    m_EffectObj.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // Other dancers use a sprite named "Grade_" plus their name from the data
                    // list.
                    m_Avatar[i].SetSprite("Grade_" + str, false);
                    m_Ticket[i].transform.parent.gameObject.SetActive(false);
                }
                m_Names[i].text = str;
                m_Grade[i].text = gameGlobalData.GetGradeWithLevel(globalGrades[i]);
            }

            // The portrait is parked off-screen at x -1420 and the bubble is hidden until
            // ShowEffect slides them in.
            m_PortraitImage.transform.SetLocal_X(-1420);
            m_TalkBG.SetActive(false);
            m_Call.SetActive(false);
            m_TalkContent.text = string.Empty;

            UpdateRank();

        }

        /// <summary>
        /// Refreshes the profile header with the name, fan count, avatar and tickets. Tickets
        /// display as "99+" when unlimited tickets are purchased or the count exceeds 99.
        /// </summary>
        private void UpdateRank()
        {
            m_NameText.text = gameGlobalData.curRoleInfos.name;
            m_FansText.gameObject.SetActive(true);
            m_FansText.text = string.Format("x {0}", recordStateModel.CharacterFans);
            SetAvatarImage(m_HandIcon);
            m_TrickText.gameObject.SetActive(true);
            if (gameGlobalData.IsPurchased(TallenorStoreID.UnlimitedTickets) || recordStateModel.ContestTickets > 99)
            {
                m_TrickText.text = string.Format("x {0}", "99+");
            }
            else
            {
                m_TrickText.text = string.Format("x {0}", recordStateModel.ContestTickets);
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            StartCoroutine(ShowEffect());
        }

        IEnumerator ShowEffect()
        {
            TallenorMainController.Instance.TouchEnable = false;
            m_EffectObj.GetComponent<Animation>().Play();
            m_EffectObj.GetComponentInChildren<ParticleSystem>().Play();
            m_TalkContent.gameObject.SetActive(false);
            // Semester 1 gets a first-time message; all others get the normal one.
            if (recordStateModel.CurSemester == 1)
            {
                m_TalkContent.text = GameLocalization.Get("txt_top_dance_talk_first");
            }
            else
            {
                m_TalkContent.text = GameLocalization.Get("txt_top_dance_talk_normal");
            }
            LeanTween.moveLocalX(m_PortraitImage.gameObject, -420, 0.8f);
            yield return new WaitForSeconds(0.8f);
            float tTempHeight = m_TalkContent.preferredHeight;
            m_TalkBG.gameObject.SetActive(true);
            if (m_TalkBG.GetComponent<RectTransform>() != null)
            {
                m_TalkBG.GetComponent<RectTransform>().SetHeight(tTempHeight + 45);
            }
            for (int i = 0; i < lineRectTrans.Length; i++)
            {
                lineRectTrans[i].SetWidth(tTempHeight - 35);
            }
            m_TalkContent.transform.SetLocal_Y(tTempHeight - 310);
            // The bubble pops from zero scale with an overshoot ease.
            m_TalkBG.transform.localScale = Vector3.zero;
            LeanTween.scale(m_TalkBG.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
            TallenorAudio.PlaySound(TallenorAudioID.Dialogue_Burst, false);
            yield return new WaitForSeconds(0.3f);
            m_Call.SetActive(true);
            // The typewriter is initialized before the text object is shown, then started.
            m_TalkContent.GetComponent<TypewriterEffect>().Init();
            m_TalkContent.gameObject.SetActive(true);
            m_TalkContent.GetComponent<TypewriterEffect>().StartEffect();

            TallenorMainController.Instance.TouchEnable = true;
        }

        public void SetSmallAvatarImage(Image pImage = null)
        {
            string pPrefabTexturePath = GetTexturePersistentDataPath(characterAvatarImagePathForSmall);
            // Loading is asynchronous, so the image keeps its previous sprite until the file
            // loads.
            StartCoroutine(ProcessDownloadImage(pPrefabTexturePath, ProcessAvatarImageDownload, pImage, mAvatarSmallImageSize));
        }

        public void SetAvatarImage(Image pImage = null)
        {
            string pPrefabTexturePath = GetTexturePersistentDataPath(characterAvatarImagePathForSmall);
            StartCoroutine(ProcessDownloadImage(pPrefabTexturePath, ProcessAvatarImageDownload, pImage, mAvatarImageSize));
        }

        public IEnumerator ProcessDownloadImage(string pImagePath, System.Action<Texture2D, Image, Vector2> pImageCallBack, Image pImage, Vector2 pSize)
        {
            string pHeaderPath = Application.platform == RuntimePlatform.Android ? "file://" : "file://";
            pImagePath = pHeaderPath + pImagePath;
            Texture2D pPreViewTexture = null;
            using (WWW www = new WWW(pImagePath))
            {
                yield return www;
                // On a load error the message is logged and the callback is skipped, so the image
                // stays unchanged.
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                    pPreViewTexture = null;
                }
                else
                {
                    // Uses the texture without a CPU-readable copy.
                    pPreViewTexture = www.textureNonReadable;
                }
            }


            if (pPreViewTexture != null)
            {
                pImageCallBack(pPreViewTexture, pImage, pSize);
            }
        }

        public string GetTexturePersistentDataPath(string pTextureName)
        {
            string tChId = "gymgirl";
            // Produces persistentDataPath/<name>_<fixed suffix>.png.
            string pPath = Application.persistentDataPath + "/" + string.Format("{0}_{1}", pTextureName, tChId) + ".png";
            return pPath;
        }

        /// <summary>
        /// Wraps the whole texture in a sprite pivoted at its center and resizes the image's
        /// RectTransform to pSize (40x40 or 95x95). A null image makes this a no-op.
        /// </summary>
        private void ProcessAvatarImageDownload(Texture2D pTex, Image pImage, Vector2 pSize)
        {
            if (pImage == null)
                return;
            pImage.sprite = Sprite.Create(pTex, new Rect(0.0f, 0.0f, pTex.width, pTex.height), Vector3.one * 0.5f);
            pImage.GetComponent<RectTransform>().SetSize(pSize);
        }

        #endregion


    }
}
