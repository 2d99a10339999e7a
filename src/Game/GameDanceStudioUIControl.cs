/*
 * Drives the dance studio HUD: the star progress bar, the skill icon panel, the round tip and the
 * teacher speech bubble. The three star markers sit along a 500-unit track at positions set by the
 * round targets in GameDanceStudioData. The show and hide methods start a tween and return its
 * duration, so a caller can wait that long. SetDanceStudioStarBar tweens the fill toward the
 * current step. Every tween update rechecks the star thresholds, playing a star's animation when
 * the fill crosses upward and hiding the star when the fill drops below. The home button stays
 * hidden until the recorded flow step reaches 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using ZenmeNiaM31;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceStudioUIControl : TabTale.GameView
    {
        [Inject]
        public GameDanceStudioData danceStudioData { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [SerializeField]
        private GameObject m_HomeButton;

        [SerializeField]
        private Transform[] m_StarTrans;

        [SerializeField]
        private GameObject[] m_Star;

        /// <summary>
        /// int.MaxValue marks that no bar tween has started yet.
        /// </summary>
        private int m_StarBarUniqueID = int.MaxValue;
        /// <summary>
        /// One flag per star threshold, so each star's animation plays once per upward crossing.
        /// </summary>
        private bool[] m_StarFill = new bool[3];
        private const float ProcessStarBarLength = 500;
        private float m_FullBarRounds;
        /// <summary>
        /// Star thresholds expressed as fractions of the full bar.
        /// </summary>
        private float[] m_FillStarValue;

        [SerializeField]
        private GameObject m_SkillIconParent;

        [SerializeField]
        private GameDanceStudioSkillIconButton[] m_SkillIconButtons;

        [SerializeField]
        private GameObject m_RoundTip;

        [SerializeField]
        private Text m_RoundTxt;

        [SerializeField]
        private Image m_DanceStudioStar;

        [SerializeField]
        private GameObject m_TeacherTalkObj;

        protected override void Start ()
        {
            base.Start ();
            Init ();
        }

        private void Init ()
        {
            m_SkillIconParent.transform.localScale = Vector3.zero;
            InitDanceStudioStarBar ();
            if (recordStateModel.FlowStep < 5) {
                m_HomeButton.SetActive (false);
            } else {
                m_HomeButton.SetActive (true);
            }
        }

        private void InitDanceStudioStarBar ()
        {
            // Positions are measured from the initial rounds, and the third star's rounds define
            // the full bar. For example, init 0 with stars at 2, 5 and 10 rounds gives fractions
            // 0.2, 0.5 and 1, and x positions of -150, 0 and 235; the last is 250 minus a 15-unit
            // inset.
            float first = danceStudioData.m_FirstStarRounds - danceStudioData.m_InitRounds;
            float second = danceStudioData.m_SecondStarRounds - danceStudioData.m_InitRounds;
            float third = danceStudioData.m_ThirdStarRounds - danceStudioData.m_InitRounds;
            m_FullBarRounds = danceStudioData.m_ThirdStarRounds - danceStudioData.m_InitRounds;
            this.m_StarTrans [0].localPosition = new Vector3 (-250 + first / m_FullBarRounds * ProcessStarBarLength, 0, 0);
            this.m_StarTrans [1].localPosition = new Vector3 (-250 + second / m_FullBarRounds * ProcessStarBarLength, 0, 0);
            this.m_StarTrans [2].localPosition = new Vector3 (-250 + third / m_FullBarRounds * ProcessStarBarLength - 15f, 0, 0);
            m_FillStarValue = new float[3] { first / m_FullBarRounds, second / m_FullBarRounds, third / m_FullBarRounds };
            // The loop runs over the length of m_Star but indexes m_StarTrans, so m_StarTrans
            // needs at least as many entries. Star visuals start hidden until CheckStarFill
            // reveals them.
            for (int i = 0; i < m_Star.Length; i ++) {
                ProgressStar[] stars = this.m_StarTrans [i].GetComponentsInChildren<ProgressStar> ();
                for (int j = 0; j < stars.Length; j ++) {
                    stars [j].transform.localScale = Vector3.zero;
                }
            }
        }

        public float ShowSkillIcon ()
        {
            float time = .5f;
            LeanTween.scale (m_SkillIconParent, Vector3.one, time)
                .setEase (LeanTweenType.easeOutBack);
            return time;
        }

        public float HideSkillIcon ()
        {
            float time = .5f;
            LeanTween.scale (m_SkillIconParent, Vector3.zero, time)
                .setEase (LeanTweenType.easeOutBack);
            return time;
        }

        public void ShowSkillIconSelect (SkillIcon skillIcon)
        {
            for (int i = 0; i < m_SkillIconButtons.Length; i ++) {
                if (m_SkillIconButtons [i].m_SkillIcon == skillIcon)
                    StartCoroutine (m_SkillIconButtons [i].ShowIcon ());
            }
        }

        public float ShowRoundTip(int roundIndex, bool isLearn)
        {
            float time = .4f;
            this.m_RoundTxt.transform.localScale = Vector3.zero;
            m_RoundTip.SetActive (true);
            if (isLearn) {
                string learnTxt = GameLocalization.Get ("txt_studio_learn");
                // The localized learn text uses XXX as the slot for the round number.
                m_RoundTxt.text = learnTxt.Replace ("XXX", roundIndex.ToString ());
            }
            else {
                m_RoundTxt.text = string.Format("Round {0} : Practice", roundIndex);
            }
            LeanTween.scale (m_RoundTxt.gameObject, Vector3.one, time)
                .setEase (LeanTweenType.easeOutBack);
            return time;
        }

        public float HideRoundTip()
        {
            float time = .4f;
            LeanTween.scale (m_RoundTxt.gameObject, Vector3.zero, time)
                .setEase (LeanTweenType.easeInBack)
                .setOnComplete (() => {
                    m_RoundTip.SetActive (false);
                });
            return time;
        }

        public void SetDanceStudioStarBar()
        {
            // Cancels any bar tween still running, so two tweens never drive the fill at once.
            if (m_StarBarUniqueID != int.MaxValue)
                LeanTween.cancel (this.gameObject, m_StarBarUniqueID);
            float orgValue = m_DanceStudioStar.fillAmount;
            // Once the bar is full, it is never tweened again.
            if (orgValue >= 1)
                return;
            // The target fill is (m_CurStep - 1) divided by the full-bar rounds, capped at 1. For
            // example, step 6 on a 10-round bar tweens to 0.5.
            float newValue = (danceStudioData.m_CurStep - 1) / m_FullBarRounds;
            if (newValue >= 1f)
                newValue = 1f;
            m_StarBarUniqueID = LeanTween.value (this.gameObject, orgValue, newValue, 1f)
                .setOnUpdate ((float value) => {
                    m_DanceStudioStar.fillAmount = value;
                    CheckStarFill(m_DanceStudioStar.fillAmount);
                }).uniqueId;
        }

        private void CheckStarFill(float value)
        {
            for (int i = 0; i < m_FillStarValue.Length; i ++) {
                // A threshold crossed upward plays its stars once. Dropping below the threshold
                // resets the flag and hides those stars again, so they can replay later.
                if (value >= m_FillStarValue [i] && !m_StarFill [i]) {
                    m_StarFill [i] = true;
                    ProgressStar[] stars = this.m_StarTrans [i].GetComponentsInChildren<ProgressStar> ();
                    for (int j = 0; j < stars.Length; j++) {
                        stars [j].PlayAnimation ();
                    }
                } else if (value < m_FillStarValue [i]) {
                    m_StarFill [i] = false;
                    ProgressStar[] stars = this.m_StarTrans [i].GetComponentsInChildren<ProgressStar> ();
                    for (int j = 0; j < stars.Length; j++) {
                        stars [j].transform.localScale = Vector3.zero;
                    }
                }
            }
        }

        public Vector3 GetShowGuidPos(SkillIcon skillIcon)
        {
            for (int i = 0; i < m_SkillIconButtons.Length; i ++) {
                if (m_SkillIconButtons [i].m_SkillIcon == skillIcon)
                    return m_SkillIconButtons [i].transform.position;
            }
            // Returns Vector3.zero when no button carries that icon.
            return Vector3.zero;
        }

        public IEnumerator ShowTeacherTalk()
        {
            m_TeacherTalkObj.transform.localScale = Vector3.zero;
            LeanTween.scale (m_TeacherTalkObj, Vector3.one, .3f)
                .setEase (LeanTweenType.easeOutBack);
            // The bubble holds for 0.2 s after its 0.3 s grow, and the 0.3 s shrink is then waited
            // out, about 0.8 s in all.
            yield return new WaitForSeconds (.5f);
            LeanTween.scale (m_TeacherTalkObj, Vector3.zero, .3f)
                .setEase (LeanTweenType.easeInBack);
            yield return new WaitForSeconds (.3f);
        }
    }
}
