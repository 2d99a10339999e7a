/*
 * Shows the current semester's task list as a popup that scales in, scrolls and closes on request.
 * Start builds one item per task record, stacks them in a tall grid and hides the popup at zero
 * scale; ShowPopup waits until the task model no longer reports a new semester, then animates it
 * open. Only after that animation does the popup accept input and the back button. The scrollbar
 * value drives the grid's vertical offset, and item drag callbacks write back into that value.
 * ClosePopup shrinks the popup, destroys it and dispatches the closed signal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game;

public class GameTaskNormalPopup : GameView , IBackButtonListener
{
	//主面板部分
	public GameObject reparentUi;
	public GameObject scaleParent;
	/// <summary>
	/// Blocks raycasts only between the end of the opening animation and the start of closing.
	/// </summary>
	CanvasGroup selfCanvas;
	//滚动条部分部分
	[Header("任务滚动")]
	public RectTransform itemGride;
	public Text classTitle;
	public Scrollbar taskScrollBar;
	Camera uiCamera;
	public GameObject classBtnParent;
	public Image grayBg;
	/// <summary>
	/// Holds the summed item heights plus a margin once InitTaskUis has run; 490 is compared
	/// against it throughout to decide how far the grid can scroll.
	/// </summary>
	float grideHeight = 500;
	Vector2 startDragPos = Vector2.zero;
	float startDragValue;
	/// <summary>
	/// Set only once opening finishes, so a back press during the animation does nothing.
	/// </summary>
	bool handleBackEvent;
	
	[Inject]
	public IBackButtonService backButtonService { get; set;}

	[Inject]
	public TallenorPopupClosedSignal popupCloseSignal {get; set;}
	
	[Inject]
	public GameTaskStateModel taskStateModel { get; set;}

	[Inject]
	public GameRecordStateModel recordStateModel { get; set;}

	[Inject]
	public GameGlobalData globalData {get; set;}
	
	protected override void OnRegister()
	{
		base.OnRegister();
		SubscribeToBackButtonEvent();
    }
	
	protected override void OnUnRegister()
	{
		base.OnUnRegister();
		taskScrollBar = null;
		classBtnParent= null;
		grayBg= null;
		classTitle = null;
		itemGride = null;
		// Fields are nulled first so the unload and collection can release what they referenced.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		UnSubscribeFromBackButtonEvent();
    }
	
    protected override  void Start ()
	{
		base.Start();
		selfCanvas = GetComponentInChildren<CanvasGroup>();
		// Input stays off until ShowPopup re-enables it, so items cannot be dragged while the
		// popup grows from zero scale.
		selfCanvas.blocksRaycasts = false;
		taskScrollBar.onValueChanged.AddListener(OnScrollBarDraged);
		uiCamera = GetComponentInParent<Camera>();
		grayBg.color = Color.clear;
		InitTaskUis();
		// Moving reparentUi under scaleParent makes the scale tweens below apply to it.
		reparentUi.transform.SetParent(scaleParent.transform);
		scaleParent.transform.localScale = Vector3.zero;
		StartCoroutine(ShowPopup());
	}

	IEnumerator ShowPopup()
	{
		// Polls once per frame; while the model reports a new semester, the popup stays invisible
		// at zero scale.
		while(taskStateModel.HaveNewSemester)
		{
			yield return new WaitForEndOfFrame();
		}
		grayBg.color = new Color(0, 0, 0 ,0.654902f);
		TallenorAudio.PlaySound(GameAudioData.popupOpen);
		LeanTween.scale(scaleParent, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.4f);
		classTitle.text = globalData.GetYearSemesterString(recordStateModel.CurSemester);
		LeanTween.cancel(gameObject);
		// Only lists taller than 490 animate the scrollbar from 1 to 0.
		if(grideHeight > 490)
		{
			LeanTween.value(gameObject, 1, 0, 0.5f).setOnUpdate((float f)=>{
				taskScrollBar.value = f;
			}).setEase(LeanTweenType.easeOutQuad);
		}
		yield return new WaitForSeconds(0.5f);
		handleBackEvent = true;
		selfCanvas.blocksRaycasts = true;
	}
	
	public void ClosePopup()
	{
		selfCanvas.blocksRaycasts = false;
		handleBackEvent = false;
        // The listener is removed before the close animation, so scrollbar changes no longer move
        // the grid.
        taskScrollBar.onValueChanged.RemoveListener(OnScrollBarDraged);
        LeanTween.scale(scaleParent, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
			Destroy(gameObject);
			popupCloseSignal.Dispatch("TaskNormalPopup");
		});
	}

	void InitTaskUis()
	{
		classTitle.text = globalData.GetYearSemesterString(recordStateModel.CurSemester);
		grideHeight = 0;
		itemGride.RemoveAllChildren();
		List<GameTaskNormalItemBtn> itemList = new List<GameTaskNormalItemBtn>();
		List<TaskRecordData> rewardRecordList = new List<TaskRecordData>();
		List<TaskRecordData> shopRecordList = new List<TaskRecordData>();
		// Walks the records newest-last to first, keeping balloon-follow tasks ahead of the rest.
		// Example: records [A balloon, B other, C balloon] display as C, A, B.
		for(int i = taskStateModel.taskRecordList.Count -1; i >= 0 ; i--)
		{
			TaskRecordData d = taskStateModel.taskRecordList[i];
			if(d.curMissionType == MissionType.BallonFollow)
			{
				rewardRecordList.Add(d);
			}
			else
			{
				shopRecordList.Add(d);
			}
		}

		for(int i = 0; i < rewardRecordList.Count; i++)
		{
			GameTaskNormalItemBtn item = CreateUiItemBtn(rewardRecordList[i]);
			itemList.Add(item);
		}

		for(int i = 0; i < shopRecordList.Count; i++)
		{
			GameTaskNormalItemBtn item = CreateUiItemBtn(shopRecordList[i]);
			itemList.Add(item);
		}

		// Items stack downward from half the total height. Example: heights 200, 150 and 250 give
		// a total of 600, placing items at y 300, 100 and -50.
		float posHeightPos = grideHeight * 0.5f;
		itemList.ForEach((GameTaskNormalItemBtn item)=>{
		item.transform.localPosition = Vector3.up * posHeightPos;
		posHeightPos -= item.GetItemUiHeight;
		});
		grideHeight += 20;//顶部和底部预留
		itemGride.SetHeight(grideHeight);
		//需要翻转位置
		itemGride.transform.localPosition = Vector3.down * grideHeight;
		taskScrollBar.value = 1;
	}

	GameTaskNormalItemBtn CreateUiItemBtn(TaskRecordData pTaskData)
	{
		GameTaskNormalItemBtn item = GameTaskNormalItemBtn.CreateItem(pTaskData, itemGride.transform);
		item.dragStartEvent = OnItemDragStart;
		item.dragUpdateEvent = OnItemDragUpdate;
		item.dragEndEvent = OnItemDragEnd;
		// Accumulates the grid height used for layout and scrolling.
		grideHeight += item.GetItemUiHeight;
		return item;
	}

	void OnScrollBarDraged(float pValue)
	{
		// Maps 0..1 to an offset centred on zero. Example: a total height of 620 gives a range of
		// 130, so a value of 1 puts the grid at y 65 and a value of 0 puts it at y -65.
		itemGride.transform.SetLocal_Y((pValue - 0.5f) * Mathf.Abs(grideHeight - 490));
	}

	void OnItemDragStart(Vector2 pScreenPos)
	{
		startDragPos = pScreenPos;
		startDragValue = taskScrollBar.value;
		// Stops any running inertia tween so the finger takes over.
		LeanTween.cancel(taskScrollBar.gameObject);
	}
	void OnItemDragUpdate(Vector2 pScreenPos)
	{
		Vector3 s = uiCamera.ScreenToWorldPoint(startDragPos);
		Vector3 c = uiCamera.ScreenToWorldPoint(pScreenPos);
		s = transform.InverseTransformPoint(s);
		c = transform.InverseTransformPoint(c);
		float gridY = grideHeight - 490;
		float mul = gridY > 0 ? 1 : -1;
		// Keeps the divisor at least 0.0001 away from zero on its own side.
		if(gridY < 0.0001f && gridY > 0)
		{
			gridY = 0.0001f;
		}
		else if(gridY > -0.0001f && gridY < 0)
		{
			gridY = -0.0001f;
		}
		float moveScaleY = (c - s).y / gridY;
		// Because mul has the same sign as gridY, this adds the drag distance divided by |gridY|.
		// Example: a height of 620 and an upward drag of 65 local units raise the value by 0.5.
		taskScrollBar.value = startDragValue + mul *  moveScaleY;
	}
	void OnItemDragEnd(Vector2 pScreenPos)
	{
		float startY = taskScrollBar.value;
		// Eases a further 0.1 along the vertical part of the normalized end position, clamped to
		// 0..1.
		float endY = Mathf.Clamp(taskScrollBar.value + pScreenPos.normalized.y * 0.1f, 0, 1);
		LeanTween.value(taskScrollBar.gameObject, startY, endY, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float f)=>{
			taskScrollBar.value = f;
		});
	}

	public void ClickDanceTypeBtn(int pType)
	{
		
	}
	
	public void RefreshUis()
	{
		classTitle.text = globalData.GetYearSemesterString(recordStateModel.CurSemester);
		GameTaskNormalClassBtn[] btns = classBtnParent.GetComponentsInChildren<GameTaskNormalClassBtn>();
		for(int i = 0; i < btns.Length; i++)
		{
			btns[i].InitUis();
		}
	}
	
	public void SubscribeToBackButtonEvent()
	{
		backButtonService.AddListener(this);
	}

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
		// Reports the press as handled in both cases.
		if (!handleBackEvent) {return true;}
            ClosePopup();
            return true;
    }
}
