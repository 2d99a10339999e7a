/*
 * Animates a three-star score bar for the gym games. Scores arrive through gymGenerateStarSignal,
 * and IncreaseProgress turns them into a 0-100 targetProgress using three bands: 0-50 up to the
 * one-star score, 50-75 up to the two-star score, and 75-100 up to the three-star score. Update
 * moves curProgress toward that target by perAdd each frame and redraws the fill. CheckStarFill
 * plays each star's animation and writes the star count to GameGlobalData once progress reaches
 * 50, 75 or 100.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TabTale;
using Game;
public class GymStarProgressControl : GameView
{
    [SerializeField]
    private GameObject m_Progress;

    [SerializeField]
    private Transform[] m_StarParent;

    //进度条长度
    private Image m_ProImg;

    //进度值
    private float curProgress = 0;

    //目标进度条
    private float targetProgress = 0;

    //进度条动画有效读
    private float fillTime = 0;

    //每帧增加的量
    private float perAdd = 0;

    [Inject]
    public GymData gymData { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
    /// <summary>
    /// Bar units per score point in the current band, recomputed on each call.
    /// </summary>
    float ratio = 0;

    float max = 100;
    /// <summary>
    /// Band edges on the 0-100 bar for stars one, two and three.
    /// </summary>
    int step1 = 50;
    int step2 = 75;
    int step3 = 100;

    /// <summary>
    /// Keys of stars already awarded, so each star's animation and count update happen only once.
    /// </summary>
    List<string> filledList = new List<string>();
    protected override void Start()
    {
        base.Start();
        m_ProImg = m_Progress.GetComponent<Image>();
        Init();
    }
    protected override void AddListeners()
    {
        base.AddListeners();
        gymData.gymGenerateStarSignal.AddListener(IncreaseProgress);
    }
    protected override void RemoveListeners()
    {
        gymData.gymGenerateStarSignal.RemoveListener(IncreaseProgress);
        base.RemoveListeners();
    }

    public void Init()
    {
        m_ProImg.fillAmount = 0;
        targetProgress = 0;
        curProgress = 0;
        fillTime = 0;
        perAdd = 0;
        ratio = 0;
    }

    /// <summary>
    /// Works from the band targetProgress sits in and carries any excess into the next band.
    /// Example with star scores 100, 200 and 300: target 40 and value 30 give ratio 0.5, and 40 +
    /// 15 reaches 50. So 20 points fill the first band, the remaining 10 use ratio 25/100 = 0.25,
    /// and the target becomes 50 + 2.5 = 52.5.
    /// </summary>
    private void IncreaseProgress(float value, Vector3 pos)
    {
        float tempValue = 0;
        //进度为0.开启第一区间的数值
        if (targetProgress < step1)
        {
            ratio = 50 / ((float)gymData.gymFitnessSkillData.requiredScoreFor1Star);
            if (targetProgress + value * ratio < step1)
            {
                targetProgress = targetProgress + value * ratio;
                targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);
            }
            else
            {
                //先算出第一区间剩余区间满的i值
                tempValue = (step1 - targetProgress) / ratio;
                //计算第二区间的值
                value = value - tempValue;

                // Overflow past the first band is compared in score terms: the leftover plus the
                // one-star score must stay below the two-star score to land in the second band.
                if (value + gymData.gymFitnessSkillData.requiredScoreFor1Star < gymData.gymFitnessSkillData.requiredScoreFor2Stars)
                {
                    ratio = 25f / (gymData.gymFitnessSkillData.requiredScoreFor2Stars - gymData.gymFitnessSkillData.requiredScoreFor1Star);
                    targetProgress = step1 + value * ratio;
                    targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);
                }
                else
                {
                    //第二区间满时跳第三区间
                    tempValue = gymData.gymFitnessSkillData.requiredScoreFor2Stars - gymData.gymFitnessSkillData.requiredScoreFor1Star;
                    //计算第三区间的值
                    value = value - tempValue;
                    // A gain that passes the third-star score fills the bar.
                    if (value + gymData.gymFitnessSkillData.requiredScoreFor2Stars < gymData.gymFitnessSkillData.requiredScoreFor3Stars)
                    {
                        ratio = 25f / (gymData.gymFitnessSkillData.requiredScoreFor3Stars - gymData.gymFitnessSkillData.requiredScoreFor2Stars);
                        targetProgress = step2 + value * ratio;
                        targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);
                    }
                    else
                    {
                        targetProgress = max;
                    }
                }
            }

            // Capped at the bar's end. perAdd below then spreads the move over 25 frames; from 40
            // to 52.5 it adds 0.5 per frame.
            if (targetProgress > 100)
            {
                targetProgress = 100;
            }
            //进度条移动的值
            perAdd = (targetProgress - curProgress) / 25f;

        }
        else if(targetProgress<step2)
        {
            ratio = 25f / (gymData.gymFitnessSkillData.requiredScoreFor2Stars - gymData.gymFitnessSkillData.requiredScoreFor1Star);
            if (targetProgress + value * ratio < step2)
            {
                targetProgress = targetProgress + value * ratio;
                targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);
            }
            else
            {
                //先算出剩余区间满的i值
                tempValue = (step2 - targetProgress) / ratio;
                //算出另一区间的值
                value = value - tempValue;

                // Excess past 75 goes straight into the third band; anything beyond 100 is capped
                // below.
                ratio = 25f / (gymData.gymFitnessSkillData.requiredScoreFor3Stars - gymData.gymFitnessSkillData.requiredScoreFor2Stars);
                targetProgress = step2 + value * ratio;
                targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);
            }

            if (targetProgress > 100)
            {
                targetProgress = 100;
            }
            //进度条移动的值
            perAdd = (targetProgress - curProgress) / 25f;
        }
        else if(targetProgress<step3)
        {
            // The last band has no further overflow, so the gain only moves the target, and the
            // cap stops it at 100.
            ratio = 25f / (gymData.gymFitnessSkillData.requiredScoreFor3Stars - gymData.gymFitnessSkillData.requiredScoreFor2Stars);

            targetProgress = targetProgress + value * ratio;
            targetProgress = Mathf.Clamp(targetProgress, targetProgress, max);

            if (targetProgress > 100)
            {
                targetProgress = 100;
            }
            //进度条移动的值
            perAdd = (targetProgress - curProgress) / 25f;
        }
    }

    private void CheckStarFill(float score)
    {
        // Rounding up lets a fill that ends a hair below an edge, such as 49.99, still count as
        // 50.
        int s = Mathf.CeilToInt(score);

        // Each star is awarded once through filledList, which sets both gymStars and m_SceneScore
        // to its number.
        if (s >= step3)
        {
            if (!filledList.Contains("star3"))
            {
				// m_StarParent is indexed 0, 1 and 2 for stars one to three; every ProgressStar
				// under that parent plays.
				ProgressStar[] tempStars = m_StarParent[2].GetComponentsInChildren<ProgressStar>();
				for (int j = 0; j < tempStars.Length; j++) {
					tempStars [j].PlayAnimation ();
				}
                filledList.Add("star3");
                globalData.gymStars = 3;
                globalData.m_SceneScore = 3;
            }
        }

        if (s >= step2)
        {
            if (!filledList.Contains("star2"))
            {
				ProgressStar[] tempStars = m_StarParent[1].GetComponentsInChildren<ProgressStar>();
				for (int j = 0; j < tempStars.Length; j++) {
					tempStars [j].PlayAnimation ();
				}
                filledList.Add("star2");
                globalData.gymStars = 2;
                globalData.m_SceneScore = 2;
            }
        }

        if (s >= step1)
        {
            if (!filledList.Contains("star1"))
            {
				ProgressStar[] tempStars = m_StarParent[0].GetComponentsInChildren<ProgressStar>();
				for (int j = 0; j < tempStars.Length; j++) {
					tempStars [j].PlayAnimation ();
				}
                filledList.Add("star1");
                globalData.gymStars = 1;
                globalData.m_SceneScore = 1;
            }
        }
    }

    private void Update()
    {
        // Once at the target, progress is pinned to it and only the star check runs.
        if (curProgress >= targetProgress)
        {
            curProgress = targetProgress;
            CheckStarFill(curProgress);
        }
        else
        {
            // Fill is the fraction of max, so progress 52.5 shows as 0.525; any overshoot from
            // perAdd is pinned back to the target.
            curProgress = curProgress + perAdd;
            m_ProImg.fillAmount = curProgress / max;
            
            if (curProgress >= targetProgress)
            {
                curProgress = targetProgress;
            }
            CheckStarFill(curProgress);
        }
    }
}
