/*
 * On CSCreateStarSignal, spawns "funsStar" objects under StarTempRoot. It divides a total value
 * across the requested number of stars, drops them 0.4 s apart and passes each star's value to the
 * caller's callback. AddListeners registers the handlers and forces finger control on;
 * RemoveListeners undoes both. IsPlayStar rejects a new request while one is still playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenmeNia;
using TabTale;
using System;

public class CreateStarControl : GameView
{
    [SerializeField]
    private GameObject Title_Star;
    [SerializeField]
    private GameObject StarTempRoot;

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    /// <summary>
    /// Total of every requested score; it is only ever added to. Playback is skipped while it is
    /// zero or less.
    /// </summary>
    private int NeedAddStatusValue;



    private Camera renderCamera;
    private Action<int> AddScore;
    private bool IsPlayStar = false;

	/// <summary>
	/// Five drop slots 100 units apart along x, at y -5.
	/// </summary>
	private Vector3[] mStatusValueObjsPos =
	{
		new Vector3(-200.0f, -5.0f),
		new Vector3(-100.0f, -5.0f),
		new Vector3(0.0f, -5.0f),
        new Vector3(100.0f, -5.0f),
        new Vector3(200.0f, -5.0f)
    };
	
	protected override void Start() 
	{
		renderCamera = GetComponentInParent<Canvas>().worldCamera;
		base.Start();
	}

    [Inject]
    public CSCreateStarSignal crateStarSignal { get; set; }
    protected override void AddListeners()
    {
        TallenorMainController.FingerControl.ForceEnable = true;
        crateStarSignal.AddListener(CreateStar);
        dragGestureSignal.AddListener(OnSceneDrag);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        crateStarSignal.RemoveListener(CreateStar);
        dragGestureSignal.RemoveListener(OnSceneDrag);
        TallenorMainController.FingerControl.ForceEnable = false;
    }

    private void CreateStar(int startCount, int targetScore, Action<int> onAddScore)
    {
        // A request that arrives during playback is dropped, not queued.
        if (IsPlayStar)
            return;
        AddScore = onAddScore;
        StartCoroutine(StartPlayStar(startCount, targetScore));
    }

    /// <summary>
    /// Returns an index from 0 to 4 with equal chance, one for each slot in mStatusValueObjsPos.
    /// </summary>
    int GetRandomIndex()
    {
        int index = 0;
        List<int> indexList = new List<int>() { 0, 1, 2, 3, 4 };
        int randomMax = indexList.Count;
        if (randomMax == 0)
        {
            return CCRandom.Range(0, 5);
        }
        index = indexList[UnityEngine.Random.Range(0, randomMax)];

        return index;
    }

    IEnumerator StartPlayStar(int starCount, int targetScore)
    {
        NeedAddStatusValue += targetScore;
        if (NeedAddStatusValue <= 0)
            yield break;

        IsPlayStar = true;

        // starCount must be above zero because it is the divisor. For example, with 5 stars and 47
        // points, the first four stars carry 9 each (36). The last star takes the remaining 11, so
        // the parts always add up to the target.
        int starValue = targetScore / starCount;
        while (starCount > 0)
        {
            if (starCount == 1)
            {
                starValue = targetScore;
            }
            starCount--;
            CreatDropStar(starValue);
            targetScore -= starValue;
            yield return new WaitForSeconds(0.4f);
        }

        IsPlayStar = false;
    }

	protected void CreatDropStar(int starValue)
	{
		int randomIndex = GetRandomIndex();
		Vector3 position = mStatusValueObjsPos[randomIndex];

		// A random x offset of up to 20 either way keeps stars that land in the same slot from
		// overlapping exactly.
		float set = UnityEngine.Random.Range(-20.0f, 20.0f);
		position +=  new Vector3(set,0,0);

        GameObject _star = TallenorLoad.InstantiateOrCreate("funsStar", StarTempRoot.transform, TallenorLoad.TransStayOption.Non);
        _star.SetActive(true);
        _star.transform.localScale = Vector3.one;
        _star.transform.localPosition = position;
        // Moving the star to the last sibling draws it above earlier stars.
        _star.transform.SetAsLastSibling();
        AddStatusValue(starValue);
    }

	/// <summary>
	/// Forwards the value to the callback stored by CreateStar; does nothing when no callback was
	/// given.
	/// </summary>
	public void AddStatusValue(int pAddValue)
	{
        if (AddScore != null)
        {
            AddScore(pAddValue);
        }
    }

    private void OnSceneDrag(DragGesture pDragGesture)
    {
        ContinuousGesturePhase _DragGestureState = pDragGesture.Phase;
    }
}
