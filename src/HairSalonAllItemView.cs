/*
 * Moves the salon through its tool categories in a fixed order: Scissors, Shampoo, Shower, Direr,
 * Curler, then ShowRight. Start resets the shared salon data, maps each category to a tagged
 * child, opens Scissors and gives every item the guide. A next-step signal carrying the finished
 * category works out the following one, applies that category's finish effects and star score, and
 * plays the new one. The panel slides down, the old tool group is hidden and the new one shown,
 * and then it slides back and the guide resumes; ShowRight opens the right-hand UI instead. The
 * complete signal records the category and plays the role's finish effect.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using System;

public class HairSalonAllItemView : GameView
{
	
	#region strange signal
	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }

	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
	#endregion

	#region 代码
	[SerializeField]
	private GameObject m_Mask;

	[SerializeField]
	private HairSalonRoleControl m_RoleControl;

	public HairSalonUIControl m_RightUIControl;
	public int stepCount;
    [SerializeField]
    private HairsalonGuideControl m_GuideControl;

	private HairsalonCategory m_CurStep;
	private Dictionary<HairsalonCategory, GameObject> m_CategoryDict;
	public Action<HairsalonCategory> onPlayCategory;

	/// <summary>
	/// Duration in seconds of each panel slide, used for both the exit tween and the return tween.
	/// </summary>
	private float exitTime = 0.5f;


    protected override void AddListeners()
    {
        base.AddListeners();
		toNextStepSignal.AddListener(toNextStepHandler);
        completePsSignal.AddListener(playCompletePSHandler);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
		toNextStepSignal.RemoveListener(toNextStepHandler);
        completePsSignal.RemoveListener(playCompletePSHandler);
    }

    protected override void Start()
    {
        base.Start();
		HairSalonData.Instance.Init();
		InitCategoryDict();
		PlayCategory(HairsalonCategory.Scissors);
        HairSalonBaseItem[] array = GetComponentsInChildren<HairSalonBaseItem>(true);
        foreach (var item in array)
        {
            item.SetGuide(m_GuideControl);
        }
    }

	//实例化
	private void InitCategoryDict()
	{
		m_CategoryDict = new Dictionary<HairsalonCategory, GameObject>();
		HairsalonCategoryTag[] array = GetComponentsInChildren<HairsalonCategoryTag>(true);
		foreach (var item in array)
		{
            // Only the first child tagged with a category is kept; later duplicates are skipped so
            // Add does not throw.
            if (m_CategoryDict.ContainsKey(item.category))
            {
                continue;
            }
            m_CategoryDict.Add(item.category, item.gameObject);
		}
	}

	private void SetCategoryActive(HairsalonCategory category, bool active)
	{
		// Categories with no tagged child are silently ignored.
		if (m_CategoryDict.ContainsKey(category))
		{
			m_CategoryDict[category].SetActive(active);
		}
	}

    private void playCompletePSHandler(HairsalonCategory category)
    {
		HairSalonData.Instance.AddFinishedCategory(category);
        m_RoleControl.PlayFinishedEffect();
    }

    private HairsalonCategory GetNextStep(HairsalonCategory category)
    {
        switch (category)
        {
            case HairsalonCategory.Scissors:
				return HairsalonCategory.Shampoo;
			case HairsalonCategory.Shampoo:
                return HairsalonCategory.Shower;
		    case HairsalonCategory.Shower:
			    return HairsalonCategory.Direr;
		    case HairsalonCategory.Direr:
			    return HairsalonCategory.Curler;
		    case HairsalonCategory.Curler:
			    return HairsalonCategory.ShowRight;
        }
        // Curler leads to ShowRight; ShowRight itself or any category outside the sequence maps to
        // None, which PlayCategory ignores.
        return HairsalonCategory.None;
    }

	private void toNextStepHandler(HairsalonCategory category)
	{
		HairsalonCategory targetCategory = GetNextStep(category);
		// This guards against a repeated signal for the same finished step: if the next step is
		// already current, the finish effects and scoring are not applied again.
		if (m_CurStep == targetCategory)
		{
			return;
		}
		
	    OnCategoryFinished(category);
		m_CurStep = targetCategory;
		PlayCategory(targetCategory);
    }

    private void OnCategoryFinished(HairsalonCategory category)
    {
        if (category == HairsalonCategory.Shampoo)
        {
            m_RoleControl.AddMoveWater();
        }
        else if (category == HairsalonCategory.Direr)
        {
            // The end clip starts only if the dryer animation is in its start or loop phase, so
            // idle hair is not made to play the ending.
            if (m_RoleControl.m_MoveHair.m_animation.IsPlaying("blow_loop") || m_RoleControl.m_MoveHair.m_animation.IsPlaying("blow_start"))
            {
                m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.End);
            }

            m_RoleControl.RemoveMoveWater();
        }

        // None and ShowRight are never scored; StarScore also ignores categories already scored.
        if (category != HairsalonCategory.None && category != HairsalonCategory.ShowRight)
        {
            StarScore(category);
        }
    }

	private void PlayCategory(HairsalonCategory category)
    {
		if (category == HairsalonCategory.None)
			return;


	    // The mask is shown from here until the return tween completes, and for ShowRight it stays
	    // on.
	    m_GuideControl.StopGuide();
        m_Mask.gameObject.SetActive(true);
        // Slides the panel down to local y -300; the tool groups are swapped only in the
        // completion callback, once it is off.
        LeanTween.moveLocalY(gameObject, -300, exitTime).setEase(LeanTweenType.easeInBack).onComplete = () =>
        {
	        switch (category)
	        {
				case HairsalonCategory.Scissors:
					SetCategoryActive(HairsalonCategory.Scissors, true);
					break;

                case HairsalonCategory.Shampoo:
					SetCategoryActive(HairsalonCategory.Scissors, false);
					SetCategoryActive(HairsalonCategory.Shampoo, true);
                    break;

				case HairsalonCategory.Shower:
					SetCategoryActive(HairsalonCategory.Shampoo,false);
					SetCategoryActive(HairsalonCategory.Shower, true);
                    break;

				case HairsalonCategory.Direr:
					SetCategoryActive(HairsalonCategory.Shower, false);
					SetCategoryActive(HairsalonCategory.Direr, true);
                    break;

				case HairsalonCategory.Curler:
					SetCategoryActive(HairsalonCategory.Direr, false);
					SetCategoryActive(HairsalonCategory.Curler, true);
                    break;
	        }

			if(category == HairsalonCategory.ShowRight)
			{
				ShowMidRect();
			}
			else
			{
				LeanTween.moveLocalY(this.gameObject, -6, exitTime).setEase(LeanTweenType.easeOutBack).onComplete = () =>
				{
					m_Mask.gameObject.SetActive(false);
                    m_GuideControl.PlayGuide(category, false);
				};
			}

        };

        // Listeners are notified at once, before the slide finishes and the new group is shown.
        if (onPlayCategory != null)
            onPlayCategory(category);
	}

    private void ShowMidRect()
    {
		m_RoleControl.RemoveMoveHair();
		m_RoleControl.SetHair(0, true);
		m_RightUIControl.Show();
		// Nudges the main camera to local x 0.07 over half a second.
		LeanTween.moveLocalX(Camera.main.gameObject, 0.07f, 0.5f);
    }
	#endregion

    #region 关于star
	[Inject]
	public GenerateStarSingal generateStarSingal { get; set; }

	public List<HairsalonCategory> userItemList = new List<HairsalonCategory>();
	public void StarScore(HairsalonCategory key)
	{

		// Each category awards stars at most once; the values 5 and 17 are passed to the star
		// signal as they stand.
		if(userItemList.Contains(key))
		{
			return;
		}
		userItemList.Add(key);

		generateStarSingal.Dispatch(5,17);
	}
    #endregion
}
