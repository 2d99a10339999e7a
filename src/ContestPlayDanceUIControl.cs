/*
 * Drives the dance-contest play screen: it shows or hides itself on contest step signals, builds
 * the skill progress bar and the scrollable effect picker, and spawns effect prefabs when items
 * are clicked. Each spawned or removed effect is stamped with the running clock from
 * StartTimeRecord and appended to per-round lists in GameGlobalData. StartTimeRecord can later
 * replay an opponent's stored list against the same clock. InitPlayDanceUI must run before the
 * progress, effect and recording methods, because it creates the fill image list and resets the
 * four effect lists they write to. Opponent search and VS intro widgets are handled by separate
 * small methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class ContestPlayDanceUIControl : GameView
{
	[Inject]
	public ContestStepControlSignal stepSignal { get; set; }

	[Inject]
	public ContestData contestData { get; set; }

	/// <summary>
	/// Listener on stepSignal. Only the PlayDance step shows the root and slides the pause button
	/// in; every other step hides both.
	/// </summary>
	private void ContstStepCommond(ContestStep step)
	{
		if (step == ContestStep.PlayDance)
		{
			if (m_Parent != null)
			{
				m_Parent.SetActive(true);
			}
			ShowUI();
		} else
		{
			if (m_Parent != null)
			{
				m_Parent.SetActive(false);
			}
			HideUI();
		}
	}

	private void ShowUI()
	{
		if(pauseBtn != null)
		{
			LeanTween.moveLocalX(pauseBtn, 65, 0.5f).setEase(LeanTweenType.easeOutBack);
		}
	}

	private void HideUI()
	{
		if(pauseBtn != null)
		{
			LeanTween.moveLocalX(pauseBtn, -165, 0.5f).setEase(LeanTweenType.easeInBack);
		}
	}

	#region Inject

	[Inject]
	public GameGlobalData globalData { get; set; }

	[Inject]
	public DanceEffectData effectData { get; set; }

	[Inject]
	public TallenorRoleControl roleControl { get; set; }

	#endregion

	public GameObject pauseBtn;

	public GameObject prgressUI;

	[Header("特效UI面板")]
	public GameObject effectUiPanel;

	/// <summary>
	/// One Image per selected skill, in progress bar child order. It is rebuilt by InitPlayDanceUI
	/// and indexed by SetProgressUi.
	/// </summary>
	private List<Image> fillImageList;
	public Image countDownImage;

	[Header("特效大分类")]
	public GridLayoutGroup cateGride;

	[Header("特效小分类")]
	public GridLayoutGroup itemsGride;

	public RectTransform[] itemUiBgTrans;

	public GameObject itemUiParent;

	private DanceType curDanceType;

	public Transform effectRoot;

	public GameObject handTip;

	public GameObject effectButton;

	public Transform effectUiGride;

	public EmojiPanelControl emojiPanelControl;

	[SerializeField] private GameObject m_Parent;
	[SerializeField] private Transform m_PrgressParent;
	[SerializeField] private Transform m_ItemParent;

	[SerializeField] private TallenorScrollControl m_EffectScroll;

	public bool show = false;

	/// <summary>
	/// Hand-tip stage: 0 shows the category tip, 1 shows the item tip, 2 means both are done. It
	/// only moves forward.
	/// </summary>
	private int curTipIndex;

	/// <summary>
	/// Deadline in Time.time seconds at which AutoDestroyItems closes the item list. Each item
	/// click pushes it forward.
	/// </summary>
	private float timeCount;
	private Coroutine destroyItemsCoro;

	/// <summary>
	/// LeanTween id of the pending auto-hide call, or -1 before the first one. It lets
	/// DelayHideEffectPanel cancel the old timer before it schedules a new one.
	/// </summary>
	private int hideEffectPanelId = -1;

	/// <summary>
	/// While true, the next opening of the effect panel also plays the right-to-left scroll
	/// animation; after that it is cleared.
	/// </summary>
	private bool firstShow = true;

	private float autoDestroyTime = 5.0f;

	/// <summary>
	/// Seconds since StartTimeRecord began, rounded to two decimals. Used as the timestamp of
	/// recorded effect events.
	/// </summary>
	private float timeRecord;

	[SerializeField] private GameObject m_VSObj;
	[SerializeField] private GameObject m_Searching;
	[SerializeField] private GameObject m_Magnifier;
	[SerializeField] private Text m_SearchTxt;
	public Text m_TurnText;

	/// <summary>
	/// Effects that are not uniqueSelect, keyed by item id, so each item has at most one live
	/// instance.
	/// </summary>
	private Dictionary<string, GameObject> effectInstanceDicById = new Dictionary<string, GameObject>();
	/// <summary>
	/// uniqueSelect effects, keyed by effect type, so each type has at most one live instance.
	/// </summary>
	private Dictionary<EffectType, GameObject> effectInstanceDicByType = new Dictionary<EffectType, GameObject>();

	protected override void AddListeners()
	{
		base.AddListeners();

		effectData.curEffectCateClickSignal.AddListener(OnEffectCateBtnClick);
		effectData.curEffectItemClickSignal.AddListener(OnEffectItemBtnClick);

		stepSignal.AddListener(ContstStepCommond);
	}

	protected override void RemoveListeners()
	{
		effectData.curEffectCateClickSignal.RemoveListener(OnEffectCateBtnClick);
		effectData.curEffectItemClickSignal.RemoveListener(OnEffectItemBtnClick);
		stepSignal.RemoveListener(ContstStepCommond);

		base.RemoveListeners();
	}

	/// <summary>
	/// Keeps the root hidden until a PlayDance step arrives.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		if (m_Parent != null)
		{
			m_Parent.SetActive(false);
		}
	}

	public void InitPlayDanceUI(DanceType pType)
	{
		this.curDanceType = pType;

		// The progress bar is instantiated only in the Contest scene; elsewhere the serialized
		// prgressUI reference is used as it stands.
		if(globalData.CurSceneID == TallenorSceneID.Contest)
		{
			if (curDanceType == DanceType.Challenge)
			{
				prgressUI = TallenorLoad.Instantiate<GameObject>("New/Progress_Challenge", m_PrgressParent, TallenorLoad.TransStayOption.Local);
			}
			else
			{
				prgressUI = TallenorLoad.Instantiate<GameObject>("New/Progress", m_PrgressParent, TallenorLoad.TransStayOption.Local);
			}
		}

		effectData.curDanceType = pType;
		handTip.SetActive(false);
		gameObject.SetActive(true);

		Vector3 pos = prgressUI.transform.localPosition;
		// 84 is the hidden height that HideProgress also uses; ShowProgress slides the bar down to
		// -42.
		pos.y = 84f;
		prgressUI.transform.localPosition = pos;

		itemUiParent.transform.localPosition = Vector3.right * 100f;
		effectUiPanel.transform.localPosition = Vector3.right * 180f;

		fillImageList = new List<Image>();
		// Requires prgressUI to have at least SelectSkills.Count children. Child i gets its fill
		// reset to 0 and its first child hidden.
		for(int i=0;i< globalData.SelectSkills.Count; i++)
		{
			Transform tran = prgressUI.transform.GetChild(i);
			tran.GetChild(0).gameObject.SetActive(false);
			var image = tran.GetComponent<Image>();
			image.fillAmount = 0.0f;
			fillImageList.Add(image);
		}

		// Fresh lists are needed before SaveEffectForRecordVideo or StartTimeRecord read or append
		// to them.
		globalData.CurPlayerEffectData = new List<GameSceneEffectData>();
		globalData.CurPlayerRound2EffectData = new List<GameSceneEffectData>();
		globalData.CurBattlerEffectData = new List<GameSceneEffectData>();
		globalData.CurBattlerRound2EffectData = new List<GameSceneEffectData>();

		InitEffectitems();
	}

	/// <summary>
	/// pIndex must be below SelectSkills.Count; pPercent is the fill fraction, where 0.5 shows half
	/// the bar.
	/// </summary>
	public void SetProgressUi(int pIndex, float pPercent)
	{
		fillImageList[pIndex].fillAmount = pPercent;
	}

	public void ShowProgress( )
	{
		LeanTween.moveLocalY(prgressUI, -42f, 0.5f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveLocalX(effectButton, -49f, 0.5f).setEase(LeanTweenType.easeOutBack);
		effectButton.GetComponent<Image>().raycastTarget = true;
	}

	public void HideProgress()
	{
		show = false;
		LeanTween.moveLocalY(prgressUI, 84f, 0.5f).setEase(LeanTweenType.easeInBack);
		LeanTween.moveLocalX(effectButton, 149f, 0.5f).setEase(LeanTweenType.easeInBack);
		effectButton.GetComponent<Image>().raycastTarget = false;
		LeanTween.moveLocalY(effectUiGride.gameObject, -115f, 0.5f).setEase(LeanTweenType.easeInBack);
		// The LightShadow effect is also destroyed here, so it doesn't outlive the progress
		// display.
		if (effectInstanceDicByType != null && effectInstanceDicByType.ContainsKey(EffectType.LightShadow))
		{
			GameObject goTemp= effectInstanceDicByType[EffectType.LightShadow];
			Destroy(goTemp);
			effectInstanceDicByType.Remove(EffectType.LightShadow);
		}
	}

	public IEnumerator ShowCountDown()
	{
		if (countDownImage == null)
		{
			yield break;
		}
	}

	private void InitCateUis()
	{
		cateGride.transform.RemoveAllChildren();

		List<EffectCateData> cates = effectData.GetEffectDataList(curDanceType);
		// Categories are sorted by orderIndex, so the button order doesn't depend on the data
		// source order.
		cates = cates.OrderBy(s => s.orderIndex).ToList();
		for (int i = 0; i < cates.Count; i++)
		{
			DanceEffectCateButton.CreateCateButton(cates[i], cateGride.transform);
		}
	}

	/// <summary>
	/// A null category, as sent by AutoDestroyItems, closes the item list without opening a new
	/// one.
	/// </summary>
	void OnEffectCateBtnClick(EffectCateData pCateData)
	{
		HideCateTip();
		StartCoroutine(InitUiItems(pCateData));
	}

	private IEnumerator InitUiItems(EffectCateData pCateData)
	{
		handTip.SetActive(false);
		// Both grids stop taking clicks while the list animates, so a second click can't start an
		// overlapping rebuild.
		cateGride.GetComponent<CanvasGroup>().blocksRaycasts = false;
		itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = false;

		// Stopping the old auto-close timer keeps it from dispatching null and closing the list
		// that is built next.
		if(destroyItemsCoro != null)
			StopCoroutine(destroyItemsCoro);

		yield return new WaitForEndOfFrame();

		if (itemsGride.transform.childCount > 0)
		{
			LeanTween.moveLocalX(itemUiParent, 100f, 0.2f);
			// The 0.3 s wait outlasts the 0.2 s slide-out, so the old buttons are removed only
			// after they are off screen.
			yield return new WaitForSeconds(0.3f);

			itemsGride.transform.RemoveAllChildren();

			yield return new WaitForEndOfFrame();
		}

		if (pCateData != null && pCateData.itemDataList.Count > 0)
		{
			for (int i = 0; i < pCateData.itemDataList.Count; i++)
			{
				DanceEffectItemButton.CreateItemButton(pCateData.itemDataList[i], itemsGride.transform, i);
			}

			yield return new WaitForEndOfFrame();
			int childCount = itemsGride.transform.childCount;
			// Height fits all cells plus gaps and 50 units of padding. For example, 3 cells of
			// height 80 with spacing 10 give 80*3 + 2*10 + 50 = 310, and each background gets 155.
			float height = itemsGride.cellSize.y * childCount + (childCount - 1) * itemsGride.spacing.y + 50;
			itemsGride.GetComponent<RectTransform>().SetHeight(height);

			for (int i = 0; i < itemUiBgTrans.Length; i++)
			{
				itemUiBgTrans[i].SetHeight(height * 0.5f);
			}
			LeanTween.moveLocalX(itemUiParent, -190f, 0.2f);
		
			destroyItemsCoro = StartCoroutine(AutoDestroyItems());

			yield return new WaitForSeconds(0.3f);
		}

		cateGride.GetComponent<CanvasGroup>().blocksRaycasts = true;
		itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = true;
		ShowItemTip();
	}

	/// <summary>
	/// Fills the scroll view with the items of every category in orderIndex order. The scroll rect
	/// is disabled while it is being filled.
	/// </summary>
	private void InitEffectitems()
	{
		m_EffectScroll.ScrollRect.enabled = false;
		m_EffectScroll.Clear();
		List<EffectCateData> cates = effectData.GetEffectDataList(curDanceType);
		cates = cates.OrderBy(s => s.orderIndex).ToList();
		for(int i =0; i < cates.Count; ++i)
		{
			// index restarts at 0 for each category, so each button gets its position within its
			// own category.
			int index = 0;
			cates[i].itemDataList.ForEach(f =>
			{
				DanceEffectItemButton effect = DanceEffectItemButton.CreateItemButton(f, m_ItemParent, index);
				// Dragging an item restarts the 5-second auto-hide.
				effect.onDrag = DelayHideEffectPanel;
				index++;
			});
		}

		m_EffectScroll.InitSize();
		m_EffectScroll.SetGridEnable(true);
		m_EffectScroll.ScrollRect.enabled = true;
		DelayHideEffectPanel();
	}

	/// <summary>
	/// Toggles the effect panel. If the emoji panel is open, it is slid away first and the effect
	/// panel opens in its completion callback, so the two are never shown together.
	/// </summary>
	public void ShowEffectPanel()
	{
		if (!show)
		{
			if (emojiPanelControl.show)
			{
				LeanTween.cancel(emojiPanelControl.mainPanel.gameObject);
				emojiPanelControl.show = false;
				LeanTween.moveLocalY(emojiPanelControl.mainPanel.gameObject, -200, 0.2f).setOnComplete(() =>
				{
					LeanTween.cancel(effectUiGride.gameObject);
					show = true;
					if (firstShow)
						m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1.0f;
					LeanTween.moveLocalY(effectUiGride.gameObject, 60f, 0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
					{
						if (firstShow)
						{
							m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1.0f;
							LeanTween.value(gameObject, 1.0f, 0.0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((f) => { m_EffectScroll.ScrollRect.horizontalNormalizedPosition = f; });
							firstShow = false;
						}
					});
					DelayHideEffectPanel();
				});
			}
			else
			{
				LeanTween.cancel(effectUiGride.gameObject);
				show = true;
				if (firstShow)
					m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1.0f;
				LeanTween.moveLocalY(effectUiGride.gameObject, 60f, 0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
				{
					if (firstShow)
					{
						m_EffectScroll.ScrollRect.horizontalNormalizedPosition = 1.0f;
						LeanTween.value(gameObject, 1.0f, 0.0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((f) => { m_EffectScroll.ScrollRect.horizontalNormalizedPosition = f; });
						firstShow = false;
					}
				});
				DelayHideEffectPanel();
			}
		}
		else
		{
			LeanTween.moveLocalY(effectUiGride.gameObject, -115f, 0.2f).setEase(LeanTweenType.easeOutBack);
			show = false;
		}
	}

	/// <summary>
	/// Restarts a single 5-second countdown that hides the effect panel. Each call cancels the
	/// previous one.
	/// </summary>
	private void DelayHideEffectPanel()
	{
		LeanTween.cancel(hideEffectPanelId);
		hideEffectPanelId = LeanTween.delayedCall(5f, (f) =>
		{
			show = false;
			LeanTween.moveLocalY(effectUiGride.gameObject, -115f, 0.5f).setEase(LeanTweenType.easeInBack);
		}).uniqueId;
	}

	/// <summary>
	/// Checks once per second, so the list closes 5 to 6 seconds after the last click. For example,
	/// a click at t=8 moves the deadline to 13.
	/// </summary>
	private IEnumerator AutoDestroyItems()
	{
		timeCount = Time.time + autoDestroyTime;
		while (timeCount > Time.time)
		{
			yield return new WaitForSeconds(1);
		}
		effectData.curEffectCateClickSignal.Dispatch(null);
	}

	/// <summary>
	/// Empty instancePrefab only refreshes the timers. uniqueSelect items keep one instance per
	/// type: if showUiSelect is set, clicking the live item toggles it off and clicking another
	/// replaces it; if not, clicking the live item does nothing and clicking another replaces it.
	/// Other items spawn once per itemId and repeat clicks are ignored.
	/// </summary>
	private void OnEffectItemBtnClick(EffectItemData pItemData)
	{
		DelayHideEffectPanel();

		timeCount = Time.time + autoDestroyTime;
		if (string.IsNullOrEmpty(pItemData.instancePrefab))
		{
			return;
		}

		HideItemTip();
		if (pItemData.uniqueSelect)
		{
			if (effectInstanceDicByType.ContainsKey(pItemData.curEffectType))
			{
				if (pItemData.showUiSelect)
				{
					GameObject go = effectInstanceDicByType[pItemData.curEffectType];
					effectInstanceDicByType.Remove(pItemData.curEffectType);
					// The removal is recorded before any comparison, so the toggle-off case and
					// the replace case both log it.
					SaveEffectForRecordVideo(go.name, false);
					if (go.name == pItemData.instancePrefab)
					{
						effectData.curEffectItemSelectSignal.Dispatch(pItemData, false);
						Destroy(go);
						return;
					}
					else
					{
						Destroy(go);
					}
				}
				else
				{
					GameObject go = effectInstanceDicByType[pItemData.curEffectType];
					if (go.name == pItemData.instancePrefab)
					{
						return;
					}
					else
					{
						Destroy(go);
						effectInstanceDicByType.Remove(pItemData.curEffectType);
						SaveEffectForRecordVideo(go.name, false);
					}
				}

				DanceEffectPrefabBase prefab = CreateEffectPrefab(pItemData);
					effectInstanceDicByType.Add(pItemData.curEffectType, prefab.gameObject);
			}
			else
			{
				DanceEffectPrefabBase prefab = CreateEffectPrefab(pItemData);
				effectInstanceDicByType.Add(pItemData.curEffectType, prefab.gameObject);
			}
		}
		else
		{
			if (effectInstanceDicById.ContainsKey(pItemData.itemId))
			{
				return;
			}
			DanceEffectPrefabBase prefab = CreateEffectPrefab(pItemData);
			effectInstanceDicById.Add(pItemData.itemId, prefab.gameObject);
		}
	}

	/// <summary>
	/// Records the add at the current timeRecord, announces the selection and spawns the prefab
	/// under effectRoot. The instance is named after the prefab path, so name comparisons and the
	/// Find in PlayRecordEffect match it.
	/// </summary>
	private DanceEffectPrefabBase CreateEffectPrefab(EffectItemData pItemData)
	{
		SaveEffectForRecordVideo(pItemData.instancePrefab, true);

		effectData.curEffectItemSelectSignal.Dispatch(pItemData, true);
		DanceEffectPrefabBase effect = TallenorLoad.Instantiate<DanceEffectPrefabBase>(pItemData.instancePrefab, effectRoot, TallenorLoad.TransStayOption.Non);
		effect.name = pItemData.instancePrefab;
		effect.InitEffectData(pItemData);
		effect.Flower = roleControl.CurRole.transform;
		effect.effectFinishedEvent += OnEffectOverEvent;
		if (pItemData.uniqueSelect)
		{
			effectData.AddEffectData(pItemData.curEffectType, pItemData.itemId);
		}
		return effect;
	}

	/// <summary>
	/// Undoes the bookkeeping of CreateEffectPrefab when an effect ends: it records the removal,
	/// drops the dictionary entry and announces the deselection. Null item data returns early;
	/// PlayRecordEffect initialises its effects with null.
	/// </summary>
	private void OnEffectOverEvent(EffectItemData pItemData)
	{
		if (pItemData == null)
		{
			return;
		}

		SaveEffectForRecordVideo(pItemData.instancePrefab, false);

		if (pItemData.uniqueSelect)
		{
			effectInstanceDicByType.Remove(pItemData.curEffectType);
		}
		else
		{
			effectInstanceDicById.Remove(pItemData.itemId);
		}
		effectData.RemoveEffectData(pItemData.curEffectType);
		effectData.curEffectItemSelectSignal.Dispatch(pItemData, false);
	}

	/// <summary>
	/// Coroutine that never ends on its own; the caller must stop it. It always advances the clock
	/// that stamps the player's recordings. With isBattler, it also replays the opponent's events
	/// for the current round, where round 1 uses the round-1 list and any other round uses the
	/// round-2 list.
	/// </summary>
	public IEnumerator StartTimeRecord(bool isBattler = false)
	{ 
		// A local copy, so removing replayed events leaves the stored global lists intact.
		List<GameSceneEffectData> pEffctDataList = new List<GameSceneEffectData> ();
		if (isBattler)
		{
			if (contestData.round == 1)
			{
				for (int i = 0; i < globalData.CurBattlerEffectData.Count; ++i)
				{
					pEffctDataList.Add(globalData.CurBattlerEffectData [i]);
				}
			} else
			{
				for (int i = 0; i < globalData.CurBattlerRound2EffectData.Count; ++i)
				{
					pEffctDataList.Add(globalData.CurBattlerRound2EffectData [i]);
				}
			}
		}

		timeRecord = 0.0f;
		while (true)
		{
			yield return new WaitForEndOfFrame();
            //二栏舞步因为时长的问题会导致特效卡顿，逻辑上无法解决，暂时才能修改第二位小数点的
            timeRecord = (float)System.Math.Round(timeRecord + Time.deltaTime * 1.0f, 2);
			
			if (isBattler)
			{
				for (int i = 0; i < pEffctDataList.Count;++i)
				{
					if (pEffctDataList [i].m_Time < timeRecord)
					{
						PlayRecordEffect(pEffctDataList [i]);
						// The index is stepped back after RemoveAt, so the element that moves into
						// slot i is also checked this frame.
						pEffctDataList.RemoveAt(i);
						--i;
					}
				}
				yield return new WaitForEndOfFrame();
				// In battler mode the clock advances again after a second end-of-frame wait, so
				// each loop pass covers two frames.
				timeRecord = (float)System.Math.Round(timeRecord + Time.deltaTime * 1.0f, 2);
			}
		}
	}

	/// <summary>
	/// Replays one recorded event by prefab name among effectRoot's direct children. An add is
	/// skipped if an instance already exists; a remove destroys it if present. Replayed effects
	/// follow the main battler's transform.
	/// </summary>
	private void PlayRecordEffect(GameSceneEffectData pEffectData)
	{
		Transform tran = effectRoot.transform.Find(pEffectData.m_Prefab);
		if (pEffectData.m_Add)
		{
			if (tran != null)
			{
				return;
			}

			DanceEffectPrefabBase effect = TallenorLoad.Instantiate<DanceEffectPrefabBase>(pEffectData.m_Prefab, effectRoot, TallenorLoad.TransStayOption.Non);
			effect.name = pEffectData.m_Prefab;
			effect.InitEffectData(null);
			effect.Flower = contestData.mainBattlerTransform;
		}
		else
		{
			if (tran != null)
			{
				Destroy(tran.gameObject);
			}
		}
	}

	/// <summary>
	/// Appends the event to the player's list for the current round: round 1 goes to the round-1
	/// list, any other round to the round-2 list.
	/// </summary>
	private void SaveEffectForRecordVideo(string pPrefabName, bool pAddOrRemove)
	{
		GameSceneEffectData data = new GameSceneEffectData (timeRecord, pPrefabName, pAddOrRemove);
		if (contestData.round == 1)
		{
			globalData.CurPlayerEffectData.Add (data);
		} 
		else
		{
			globalData.CurPlayerRound2EffectData.Add(data);
		}
	}

	private void ShowCateTip()
	{
		if (curTipIndex == 0 && cateGride.transform.childCount > 0)
		{
			Vector3 pos = cateGride.transform.GetChild(0).position;
			handTip.transform.position = pos;
			// Moves the hand 10 units down in its own local space, after placing it on the first
			// button.
			handTip.transform.position = handTip.transform.TransformPoint(Vector3.down * 10);
			handTip.SetActive(true);
		}
	}

	/// <summary>
	/// Leaving stage 0 means the category tip is never shown again.
	/// </summary>
	private void HideCateTip()
	{
		if (curTipIndex == 0)
		{
			curTipIndex = 1;
			handTip.SetActive(false);
		}
	}

	private void ShowItemTip()
	{
		if (curTipIndex == 1 && itemsGride.transform.childCount > 0)
		{
			Vector3 pos = itemsGride.transform.GetChild(0).position;
			handTip.transform.position = pos;
			handTip.transform.position = handTip.transform.TransformPoint(Vector3.down * 10);
			handTip.SetActive(true);
		}
	}

	private void HideItemTip()
	{
		if (curTipIndex == 1)
		{
			curTipIndex = 2;
			handTip.SetActive(false);
		}
	}

	public void ShowORHideSearch(bool show)
	{
		m_Searching.SetActive(show);
	}

	/// <summary>
	/// Hides the magnifier and appends the opponent's name to the localized "found" text.
	/// </summary>
	public void SearchFound(string name)
	{
		m_Magnifier.SetActive(false);
		m_SearchTxt.text = GameLocalization.Get("txt_opponent_found") + name;
	}

	/// <summary>
	/// The VS mark shrinks from 3x to normal size over 0.5 s and stays visible for 1 s in all.
	/// </summary>
	public IEnumerator ShowVS()
	{
		m_VSObj.transform.localScale = Vector3.one * 3f;
		m_VSObj.SetActive(true);
		LeanTween.scale(m_VSObj, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(1f);
		m_VSObj.SetActive(false);
	}

	/// <summary>
	/// Puts the search widgets back to their starting state: magnifier on, search and VS hidden,
	/// and the search text reset.
	/// </summary>
	public void ResetSearchUI()
	{
		m_Magnifier.SetActive(true);
		m_Searching.SetActive(false);
		m_VSObj.SetActive(false);
		m_SearchTxt.text = GameLocalization.Get("txt_opponent_search") + "...";
	}
}
