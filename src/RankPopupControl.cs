/*
 * Shows a leaderboard drawer: it scales in from zero, builds up to totalPlayerCount rows from the
 * shared rank data with the player's own entry inserted at their previous rank, then scrolls the
 * list to focus on the player. Control runs Start → ShowRankPopup → ClickTabBtn → Init →
 * LoadAllItems → InitCellInfo and InitAction → ShowRankAnim. When the current and previous ranks
 * differ, the player's row slides to its new place while the rows in between shift one cell, and
 * then the stored previous rank is updated. The global TouchEnable flag is cleared during list
 * building and rank animations and set again when they finish. Closing shrinks the drawer,
 * dispatches the close signal and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridgeLitJson;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class RankPopupControl : GameView, IBackButtonListener
{

	/// <summary>
	/// Set when the close tween starts, so repeated close requests during the shrink animation
	/// return early.
	/// </summary>
	private bool isClosePopup = false;
	/// <summary>
	/// 抽屉式排行榜container
	/// </summary>
	[SerializeField]
	private Transform m_Origin;
	[SerializeField]
	private Transform m_MapPos;
	/// <summary>
	/// 弹出动画时间
	/// </summary>
	[SerializeField]
	private float m_AnimDuration = 0.8f;
	/// <summary>
	/// 遮罩
	/// </summary>
	[SerializeField]
	private GameObject m_Mask;
	/// <summary>
	/// Instantiates the prefab named RankPopup through TallenorLoad with a null parent and returns
	/// it as a RankPopupControl.
	/// </summary>
	public static RankPopupControl CreateRankPopup()
	{
		RankPopupControl tItem = TallenorLoad.Instantiate<RankPopupControl>("RankPopup", null, TallenorLoad.TransStayOption.Non);
		return tItem;
	}

	[Inject]
	public GameGlobalData globalData { get; set; }
	[Inject]
	public GameRecordStateModel recordStateModel { get; set; }
	[Inject]
	public GameCountryScoreStateModel countryScoreStateModel { get; set; }
	[Inject]
	public GuideToEnterSceneSignal GuideToEnterSceneSignal { get; set; }
	[Inject]
	public RankPopupCloseSignal rankCloseSignal { get; set; }
	[Inject]
	public TallenorPopupClosedSignal closeSignal {get;set;}
	[Inject]
	public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }

	[Inject]
	public GameDialogueControl m_DialogueControl { get; set; }

	[SerializeField]
	private Transform m_ScaleParent;

	protected override void Start()
	{
		base.Start();
		// In the Contest scene the drawer moves 92 units right of its current position; in any
		// other scene it takes m_MapPos's local position.
		if (globalData.CurSceneID == TallenorSceneID.Contest)
		{
			m_Origin.transform.localPosition = new Vector3(m_Origin.transform.localPosition.x + 92, m_Origin.transform.localPosition.y, 0);
		}
		else
		{
			m_Origin.transform.localPosition = m_MapPos.localPosition;
		}
		RankItemData.Instance.IsLevelup();
		// Reparenting under m_Origin lets the single scale tween on m_Origin open and close this
		// content too.
		m_ScaleParent.transform.SetParent(m_Origin);
		m_Origin.transform.localScale = Vector3.zero;
		m_LevelupPar.gameObject.SetActive(false);
		ShowRankPopup();
	}
	#region 事件
	protected override void RemoveListeners()
	{
		// The "Leaderboard" duration event is started in AddListeners and ended here, so its
		// timing matches the listener lifetime.
		GameFlurry.EndEventDuration(flurryEventName);
		base.RemoveListeners();
	}
	protected override void AddListeners()
	{
		GameFlurry.StartEventDuration( flurryEventName );
		base.AddListeners();

	}
	#endregion

	/// <summary>
	/// 显示抽屉
	/// </summary>
	public void ShowRankPopup()
	{
		// Registers for the back button, sets curMapPopupStatus to 1 (ClosePopup resets it to 0),
		// and tweens the scale from 0 to 1 over m_AnimDuration. ClickTabBtn(0) then highlights the
		// first tab and calls Init, which builds the list.
		SubscribeToBackButtonEvent();
		PopupEntryEvent();
		m_Mask.SetActive(true);
		globalData.curMapPopupStatus = 1;
		InitRankPanel();

		m_Origin.transform.localScale = Vector3.zero;
		TallenorAudio.PlaySound(GameAudioData.popupOpen);
		LeanTween.scale(m_Origin.gameObject, Vector3.one, m_AnimDuration).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
		{
		});
		ClickTabBtn(0);
	}
	/// <summary>
	/// 关闭抽屉
	/// </summary>
	public void CloseBtnClick()
	{
		// Any close request made while the shrink tween is running is dropped here.
		if (isClosePopup)
		{
			return;
		}
		// Stops the level-up sound and particles, then shrinks the drawer. ClosePopup runs only
		// when the tween completes, and it destroys the object.
		TallenorAudio.StopTargetSound(m_LevelupPar.gameObject);
		m_LevelupPar.gameObject.SetActive(false);
		isClosePopup = true;
		handTip.SetActive(false);
		LeanTween.scale(m_Origin.gameObject, Vector3.zero, m_AnimDuration).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
		{
			ClosePopup();
			isClosePopup = false;
		});
	}

	[SerializeField]
	private RectTransform m_GymContent;
	/// <summary>
	/// 排行板父物体，用于显示/隐藏
	/// </summary>
	[SerializeField]
	private GameObject m_GymParent;
	[SerializeField]
	private ParticleSystem m_LevelupPar;
	[SerializeField]
	private Transform m_RankItemGrid;
	[SerializeField]
	private Transform centerPos;
	[SerializeField]
	private GameObject loadTips;
	private Vector3 recordPos;
	/// <summary>
	/// 排行板相关数据
	/// </summary>
	private RankItemData videoData;
	private RankData rankData;
	private ScrollRect m_ScrollRect;
	private RectTransform content;
	private GridLayoutGroup m_GridLayout;
	private bool isInited = false;
	private List<RankItemButton> RankItems;
	public Action OnRankChange;
	/// <summary>
	/// Resets the content to y 0 and gets the ScrollRect from the grandparent of m_GymContent, so
	/// that hierarchy is required. InitAction runs here only when isInited is true.
	/// </summary>
	private void InitRankPanel()
	{
		loadTips.SetActive(false);
		m_GymContent.SetLocal_Y(0);
		m_ScrollRect = m_GymContent.parent.parent.GetComponent<ScrollRect>();
		content = m_GymContent;
		m_GridLayout = content.GetComponent<GridLayoutGroup>();
		
		m_GymParent.SetActive(true);
		if (isInited)
		{
			InitAction();
		}
		
	}

	private RecordVideoData playerRankData = null;
	/// <summary>
	/// 初始化排行榜
	/// </summary>
	public void Init()
	{
		GameCenterData.Instance.SendLeaderBoard(recordStateModel.CharacterFans);
		m_GymContent.SetLocal_Y(0);
		SetPlayerData();
		videoData = RankItemData.Instance;
		rankData = RankData.Instance;
		InitRankDatas();
		InitCellInfo();
	}

	/// <summary>
	/// Builds the player's own row, flagged with isMy, from the record state: fans, role name,
	/// previous rank and rank-change status.
	/// </summary>
	private void SetPlayerData()
	{
		playerRankData = new RecordVideoData();
		playerRankData.fansNum= recordStateModel.CharacterFans;
		playerRankData.isMy = true;
		playerRankData.showName = globalData.curRoleInfos.name;
		playerRankData.curRankIndex = recordStateModel.CharacterLastIndex;
	    playerRankData.rankChangeStatus = recordStateModel.rankChangeStatus;
	}

	private void InitRankDatas()
	{
		StartCoroutine(LoadAllItems());
	}

	/// <summary>
	/// Number of rows shown. Its integer half (25) is also used as the centring offset when
	/// scrolling to a rank.
	/// </summary>
	private int totalPlayerCount = 50;
	private IEnumerator LoadAllItems()
	{
		// Touch, scrolling and the culling listener are all turned off while rows are created, and
		// the content is parked at y -10000.
		TallenorMainController.Instance.TouchEnable = false;
		m_ScrollRect.onValueChanged.RemoveListener(OnScrollValueChange);
		m_ScrollRect.enabled = false;
		m_GymContent.SetLocal_Y(-10000);
		loadTips.SetActive(true);
		var videoDatas = videoData.AllVideosData.rankVideoData;
		var recordList = new List<RecordVideoData>();
		RankItems = new List<RankItemButton>();
		m_RankItemGrid.transform.RemoveAllChildren();
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < videoDatas.Count; i++)
		{
			recordList.Add(videoDatas[i]);

		}

		// Inserts the player at index CharacterLastIndex - 1, so previous rank 1 goes to index 0.
		// Insert throws if that index is outside 0..Count. GetRange then needs at least 50 entries
		// after the insertion, or it throws.
		recordList.Insert(recordStateModel.CharacterLastIndex-1,playerRankData);
		var rankDatas = recordList.GetRange(0, totalPlayerCount);
		for (int i = 0; i < rankDatas.Count; i++)
		{
			RankItemButton item;
			// The row at the player's current-rank position is created with the previous rank
			// number as its label. Every other row is labelled i + 1.
			if (RankItemData.Instance.CharacterCurIndex - 1 == i)
			{
				item = RankItemButton.CreateRankItem(m_RankItemGrid, rankDatas[i], recordStateModel.CharacterLastIndex);
			}
			else
			{
				item = RankItemButton.CreateRankItem(m_RankItemGrid, rankDatas[i], i + 1);
			}
			RankItems.Add(item);
			// Yields a frame when i is 0, 10, 20, 30 and 40, which spreads the 50 row creations
			// over several frames.
			if (i % 10 == 0)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		loadTips.SetActive(false);
		yield return new WaitForEndOfFrame();
		// The culling listener and scrolling come back only after the last row exists. Cell
		// metrics are then re-measured before InitAction uses them.
		m_ScrollRect.onValueChanged.AddListener(OnScrollValueChange);
		m_ScrollRect.enabled = true;
		InitCellInfo();
		InitAction();
	}

	/// <summary>
	/// Hides rows whose centre lies further from centerPos vertically than half the viewport plus
	/// half a cell. For example, a 600 viewport with 100 cells hides rows beyond ±350.
	/// </summary>
	private void OnScrollValueChange(Vector2 value)
	{
		float posY;
		float hide_height = scroll_Height / 2 + cellsizeY / 2;
		for (int i = 0; i < RankItems.Count; i++)
		{
			RankItemButton t = RankItems[i];
			posY = centerPos.InverseTransformPoint(t.transform.position).y;
			if (Mathf.Abs(posY) > hide_height)
			{
				t.HideItem();
			}
			else
			{
				t.ShowItem();
			}
		}
	}


	private float scroll_Height;
	private float content_Height;
	private float cellsizeY;
	private float spacingY;
	private float minY;
	private float maxY;
	private int curIndex;
	private int lastIndex;
	/// <summary>
	/// 初始化cell信息
	/// </summary>
	private void InitCellInfo()
	{
		curIndex = RankItemData.Instance.CharacterCurIndex;
		lastIndex = recordStateModel.CharacterLastIndex;
		scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
		content_Height = content.rect.height;
		cellsizeY = m_GridLayout.cellSize.y;
		spacingY = m_GridLayout.spacing.y;
		minY = -content_Height + scroll_Height;
		maxY = content_Height - scroll_Height;
	}

	private void InitAction()
	{
		// Focuses on the previous rank while isLevelup is set, so the move to the new rank can
		// then be animated; otherwise it focuses on the current rank.
		int focusIndex = RankItemData.Instance.isLevelup ?
			recordStateModel.CharacterLastIndex : RankItemData.Instance.CharacterCurIndex;
		m_ScrollRect.enabled = false;
		TallenorMainController.Instance.TouchEnable = false;
		// Starts from minus half the content height, then tweens over 1 s to cellsizeY × (focus −
		// 1 − 25) + cellsizeY / 2, clamped. For example, with a cell of 100 and focus 12: 100 ×
		// (−14) + 50 = −1350.
		content.SetLocal_Y(-content_Height / 2);
		float needMoveY = cellsizeY * (focusIndex - 1 - totalPlayerCount / 2) + cellsizeY / 2;
		needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
		LeanTween.moveLocalY(content.gameObject, needMoveY, 1).
			setOnComplete(()=> {
			
			// Once the scroll has landed, touch and scrolling are restored. If the ranks differ,
			// the level-up particles and sound play (only when flagged) and the rank animation
			// starts.
			TallenorMainController.Instance.TouchEnable = true;
			m_ScrollRect.enabled = true;
			if (curIndex != lastIndex)
			{
				if(RankItemData.Instance.isLevelup)
				{
					m_LevelupPar.gameObject.SetActive(true);
					m_LevelupPar.Play();
					TallenorAudio.PlayTargetSound(m_LevelupPar.gameObject);
				}
				
				StartCoroutine(ShowRankAnim());
			}
		});
	}

	private IEnumerator  ShowRankAnim()
	{
		// Re-measures the layout, because these values may have been computed before the rows were
		// laid out.
		TallenorMainController.Instance.TouchEnable = false;
		scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
		content_Height = content.rect.height;
		cellsizeY = m_GridLayout.cellSize.y;
		spacingY = m_GridLayout.spacing.y;
		minY = -content_Height + scroll_Height;
		maxY = content_Height - scroll_Height;

		Dictionary<int, RankItemButton> needUpdateIndexItems = new Dictionary<int, RankItemButton>();
		// Finds the player's row by its child position CharacterLastIndex - 1, the slot
		// LoadAllItems inserted it at.
		RankItemButton myRank = content.GetChild(recordStateModel.CharacterLastIndex - 1).GetComponent<RankItemButton>();
		// The target equals the current y plus (last − current) cells. For example, last 12,
		// current 8 and a cell of 100 move the row up 400, over animtime = 4 × 0.1 = 0.4 s after a
		// 0.3 s pop to 1.05 scale.
		float mposy = myRank.transform.localPosition.y + (recordStateModel.CharacterLastIndex - RankItemData.Instance.CharacterCurIndex) * cellsizeY;
		// Maps each new rank to its row. The labels are applied only after the tweens finish.
		needUpdateIndexItems.Add(RankItemData.Instance.CharacterCurIndex, myRank);

		float animtime = Mathf.Abs(recordStateModel.CharacterLastIndex - RankItemData.Instance.CharacterCurIndex) * 0.1f;
		LeanTween.scale(myRank.gameObject, Vector3.one * 1.05f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		LeanTween.moveLocalY(myRank.gameObject, mposy, animtime).
			setEase(LeanTweenType.easeInOutQuart).onComplete = ()=> {
				LeanTween.scale(myRank.gameObject, Vector3.one, 0.06f);
		};

        // Each row inside RankInRange moves one cell the opposite way from the player. When the
        // rank improves (tag 1), ranks 8–11 shift down and become 9–12. The new keys never equal
        // the player's current rank, so the dictionary Add calls cannot collide.
        for (int i = 0; i < totalPlayerCount; i++)
        {
            int index = i + 1;
            if (RankInRange(index))
            {
                RankItemButton t = content.GetChild(i).GetComponent<RankItemButton>();
                int tag = recordStateModel.CharacterLastIndex > RankItemData.Instance.CharacterCurIndex ? 1 : -1;
                float posY = t.transform.localPosition.y - tag * cellsizeY;
                int nextIndex = index + tag;
                needUpdateIndexItems.Add(nextIndex, t);
                LeanTween.moveLocalY(t.gameObject, posY, animtime);

            }

        }

        // Scrolls the content with the same centring formula as InitAction, this time for the new
        // current rank.
        float needMoveY = cellsizeY * (RankItemData.Instance.CharacterCurIndex - 1 - totalPlayerCount / 2) + cellsizeY / 2;
		needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
		LeanTween.moveLocalY(content.gameObject, needMoveY, animtime).setEase(LeanTweenType.easeInOutQuart);

		yield return new WaitForSeconds(animtime);

		foreach (int key in needUpdateIndexItems.Keys)
		{
			needUpdateIndexItems[key].Index = key;
			needUpdateIndexItems[key].SetNumber();
		}
		TallenorMainController.Instance.TouchEnable = true;
		
		// Clears the level-up flag and sets both the stored and cached previous rank to the
		// current one. A rebuilt list then starts with equal ranks and does not replay the
		// animation.
		RankItemData.Instance.isLevelup = false;
		recordStateModel.CharacterLastIndex = RankItemData.Instance.CharacterCurIndex;

		//刷新联赛成就
		GameCenterData.Instance.SetLeagueAchievements(RankItemData.Instance.CharacterCurIndex);
		lastIndex = curIndex;

		if (OnRankChange!=null)
		{
			OnRankChange();
		}
	}

	/// <summary>
	/// Country version of ShowRankAnim. It works on CountryItemButtton rows using the curIndex and
	/// lastIndex values set by Action. On a rank gain it also shows the "+score" text and spawns a
	/// CountryUpParicle effect under the row.
	/// </summary>
	private IEnumerator ShowCountryAnim()
	{
		TallenorMainController.Instance.TouchEnable = false;
		scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
		content_Height = content.rect.height;
		cellsizeY = m_GridLayout.cellSize.y;
		spacingY = m_GridLayout.spacing.y;
		minY = -content_Height + scroll_Height;
		maxY = content_Height - scroll_Height;

		Dictionary<int, CountryItemButtton> needUpdateIndexItems = new Dictionary<int, CountryItemButtton>();
		myRank= content.GetChild(lastIndex - 1).GetComponent<CountryItemButtton>();
		if (lastIndex>curIndex)
		{
			myRank.m_UpScore.gameObject.SetActive(true);
			myRank.m_UpScore.text = "+" + globalData.CurContestScore.ToString();
			par = TallenorLoad.Instantiate("CountryUpParicle", myRank.transform, TallenorLoad.TransStayOption.Non);
			ps = par.GetComponent<ParticleSystem>();
			ps.Play();
		}
		float mposy = myRank.transform.localPosition.y + (lastIndex - curIndex) * cellsizeY;
		needUpdateIndexItems.Add(curIndex, myRank);

		float animtime = Mathf.Abs(lastIndex - curIndex) * 0.1f;
		LeanTween.scale(myRank.gameObject, Vector3.one * 1.05f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		LeanTween.moveLocalY(myRank.gameObject, mposy, animtime).
			setEase(LeanTweenType.easeInOutQuart).onComplete = () => {
				LeanTween.scale(myRank.gameObject, Vector3.one, 0.06f);
			};

		// GetChild is called only for ranks in range, so content needs at least max(curIndex,
		// lastIndex) children rather than all 194.
		for (int i = 0; i < 194; i++)
		{
			int index = i + 1;
			if (RankInRange(index))
			{
				CountryItemButtton t = content.GetChild(i).GetComponent<CountryItemButtton>();
				int plus = lastIndex > curIndex ? 1 : -1;
				float posY = t.transform.localPosition.y - plus * cellsizeY;
				int nextIndex = index + plus;
				needUpdateIndexItems.Add(nextIndex, t);
				LeanTween.moveLocalY(t.gameObject, posY, animtime);

			}

		}

		// Unlike the player list, there is no half-count offset here: the target is cellsizeY ×
		// (curIndex − 1) + cellsizeY / 2, clamped.
		float needMoveY = cellsizeY * (curIndex - 1) + cellsizeY / 2;
		needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
		LeanTween.moveLocalY(content.gameObject, needMoveY, animtime).setEase(LeanTweenType.easeInOutQuart);

		yield return new WaitForSeconds(animtime);

		foreach (int key in needUpdateIndexItems.Keys)
		{
			needUpdateIndexItems[key].Index = key;
			needUpdateIndexItems[key].SetNumber();
		}
		TallenorMainController.Instance.TouchEnable = true;
		// Pulses the score text's alpha between 0 and 1, 0.5 s each way for 5 loops, then leaves
		// it fully opaque.
		LeanTween.value(myRank.m_UpScore.gameObject, (t) => {
			myRank.m_UpScore.color = new Color(1, 1, 1, t);
		}, 0f, 1f, 0.5f).setLoopCount(5).setLoopPingPong().setOnComplete(() => {
			myRank.m_UpScore.color = new Color(1, 1, 1, 1);
		});

		// Moves the row in the hierarchy to match its new country rank, then stores that rank as
		// the previous one.
		myRank.transform.SetSiblingIndex(CountryScoreData.Instance.curCountryIndex - 1);

		recordStateModel.CountryLastIndex = CountryScoreData.Instance.curCountryIndex;
	}


	private GameObject par;
	private ParticleSystem ps;
    private CountryItemButtton myRank;
	/// <summary>
	/// True for ranks between curIndex and lastIndex inclusive, excluding lastIndex itself, which
	/// is the moving row. For example, current 8 and last 12 give 8–11.
	/// </summary>
	private bool RankInRange(int rank) {
		int curMin = Mathf.Max(curIndex, lastIndex);
		int curMax = Mathf.Min(curIndex, lastIndex);
		bool b = (rank != lastIndex) && rank <= curMin && rank >= curMax;
		return b;
	}

	/// <summary>
	/// Country counterpart of InitAction. It reads the country ranks, re-measures the layout, and
	/// scrolls over 1 s to the previous rank, then animates if the ranks differ. It does not touch
	/// TouchEnable.
	/// </summary>
	private void Action()
	{
		curIndex = CountryScoreData.Instance.curCountryIndex;
		lastIndex = recordStateModel.CountryLastIndex;
		m_ScrollRect.enabled = false;
		scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
		content_Height = content.rect.height;
		cellsizeY = m_GridLayout.cellSize.y;
		spacingY = m_GridLayout.spacing.y;
		minY = -content_Height + scroll_Height;
		maxY = content_Height - scroll_Height;
		
		content.SetLocal_Y(-content_Height / 2);
		float needMoveY = cellsizeY * (lastIndex - 1) + cellsizeY / 2;
		needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
		LeanTween.moveLocalY(content.gameObject, needMoveY, 1).
			setOnComplete(() => {
				m_ScrollRect.enabled = true;
				if (curIndex != lastIndex)
				{
					StartCoroutine(ShowCountryAnim());
				}
			});
	}

	#region 后退键
	protected void ClosePopup()
	{
		globalData.curMapPopupStatus = 0;
		m_Mask.SetActive(false);
		UnSubscribeFromBackButtonEvent();
		// myRank is set only by ShowCountryAnim, so this null check covers popups that never ran
		// it.
		if (myRank!=null)
		{
			myRank.m_UpScore.gameObject.SetActive(false);
		}
	
		// Set by the story-button path before the close tween ends, so the guide signal is
		// dispatched ahead of the close signal and the Destroy call.
		if (isStoryToClose)
		{
			GuideToEnterSceneSignal.Dispatch(TallenorSceneID.DressupHiphop);
		}
		rankCloseSignal.Dispatch();
		Destroy(gameObject);
	}
	#endregion

	#region tab页
	/// <summary>
	/// 切换排行榜的标签页
	/// </summary>
	[Header("切换排行榜的标签页")]
	public UnityEngine.UI.Image[] tabImages;
	public Sprite tabNormalSprite;
	public Sprite tabFocusSprite;

	/// <summary>
	/// The selected tab gets the focus sprite and dark text, and the others get the normal ones.
	/// SetNativeSize resizes each image to its sprite. Each tab needs a Text child. Every click
	/// calls Init, which rebuilds the whole list.
	/// </summary>
	public void ClickTabBtn(int pIndex)
	{
		for (int i = 0; i < tabImages.Length; i++)
		{
			tabImages[i].sprite = (i == pIndex ? tabFocusSprite : tabNormalSprite);
			tabImages[i].SetNativeSize();
			tabImages[i].GetComponentInChildren<Text>().color = (i == pIndex ? textFocusColor : textNormalColor);
		}
		Init();
	}

	#endregion
	#region 剧情
	private Color textNormalColor = new Color(1, 1, 1, 1);
	private Color textFocusColor = new Color(64f / 255f, 38f / 255f, 0, 1);

	public GameObject handTip;
	public GameObject bgButton;
	private bool isStoryToClose = false;

	/// <summary>
	/// The first story plays only when ShowCompleteTimes is 1 and the RankStoryFirst key is absent.
	/// Setting the key first means it plays once. Values 3 and 4 return with no action.
	/// </summary>
	private void ShowRankStory()
	{
		if (recordStateModel.ShowCompleteTimes == 1)
		{
			if (!recordStateModel.HasKey("RankStoryFirst"))
			{
				recordStateModel.SetData("RankStoryFirst", 1);
				StartCoroutine(StartStoryFirst());
			}
			return;
		}
		if (recordStateModel.ShowCompleteTimes == 3)
		{
			return;
		}
		if (recordStateModel.ShowCompleteTimes == 4)
		{
			return;
		}
	}

	/// <summary>
	/// The hand tip appears about 5.5 s after this starts: a 4 s wait here plus 1.5 s in
	/// ShowHandTip.
	/// </summary>
	private IEnumerator StartStoryFirst()
	{
		yield return new WaitForSeconds(4f);
		StartCoroutine(ShowHandTip());
	}
	private IEnumerator ShowHandTip()
	{
		yield return new WaitForSeconds(1.5f);
		handTip.SetActive(true);
	}

	private IEnumerator StartStoryThree()
	{
		// bgButton is scaled up only while the two dialogs (player, then coach) play in sequence,
		// and is scaled back to zero afterwards.
		bgButton.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(2f);
		var tTexts = new string[]
		{
			GameLocalization.Get("txt_player_story_03_01")
		};
		TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralRight(globalData.GetRoleId(), tTexts);
		tDialog.buttonEnable = false;
		tDialog.tipEnable = true;
		tDialog.hasMask = true;
		tDialog.backEvent = true;
		tDialog.autoClose = true;
		yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));

		tTexts = new string[]
		{
			GameLocalization.Get("txt_mentor_story_03_01")
		};
		tDialog = TallenorStoryDialogDB.GeneralLeft(GameRoleID.Coach, tTexts);
		tDialog.buttonEnable = false;
		tDialog.tipEnable = true;
		tDialog.hasMask = true;
		tDialog.backEvent = true;
		tDialog.autoClose = true;
		yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));
		bgButton.transform.localScale = Vector3.zero;
	}

	private IEnumerator StartStoryFour()
	{
		bgButton.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(2f);
		var tTexts = new string[]
		{
			GameLocalization.Get("txt_player_story_04_01"),
			GameLocalization.Get("txt_player_story_04_02")
		};
		TallenorStoryDialogDataModel tDialog1 = TallenorStoryDialogDB.GeneralRight(globalData.GetRoleId(), tTexts);
		tDialog1.buttonEnable = false;
		tDialog1.tipEnable = true;
		tDialog1.hasMask = true;
		tDialog1.backEvent = true;
		tDialog1.autoClose = true;
		
		tTexts = new string[]
		{
			GameLocalization.Get("txt_mentor_story_04_01")
		};
		TallenorStoryDialogDataModel tDialog2 = TallenorStoryDialogDB.GeneralLeft(GameRoleID.Coach, tTexts);
		tDialog2.buttonEnable = false;
		tDialog2.tipEnable = true;
		tDialog2.hasMask = true;
		tDialog2.backEvent = true;
		tDialog2.autoClose = true;
		TallenorUINormalButton btn = null;
		// Both dialog models go to one ShowChatDialog call with an empty item callback; the
		// coroutine waits until it finishes.
		yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowChatDialog(tDialog1, tDialog2, (int pIndex, TallenorStoryDialogDataModel pDialogButtonData, TallenorStoryDialogItemControl pItemControl) =>
		{
		}));

		bgButton.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Reacts only to a button named StoryButton. isStoryToClose is set after CloseBtnClick
	/// returns, but still before the tween-end ClosePopup reads it.
	/// </summary>
	private void ClosePopup(TallenorUINormalButton pBtn)
	{
		if (pBtn.gameObject.name == "StoryButton")
		{
			Game.GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
			CloseBtnClick();
			isStoryToClose = true;
		}
	}
	#endregion

	#region 进入事件
	[Inject]
	public TallenorGlobalRecordModel GlobalRecordModel { get; set; }

	private readonly string flurryEventName = "Leaderboard";
	private void PopupEntryEvent()
	{
		Dictionary<String, object> tPopupProperties = new Dictionary<String, object>();
		tPopupProperties.Add("Game_Duration", GlobalRecordModel.GameDuration);
		tPopupProperties.Add("Session_Number", GlobalRecordModel.SessionNumber);
	}
	#endregion

	private static Action ejc;
	#region 后退键
	[Inject]
	public BackButtonService backButtonService { get; set; }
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
		return OnBackButtonPress();
	}
	protected virtual bool OnBackButtonPress()
	{
		// The press is always reported as handled. While TouchEnable is false, during list
		// building and rank animations, it is consumed without closing.
		if (!TallenorMainController.Instance.TouchEnable)
		{
			return true;
		}
		CloseBtnClick();
		return true;
	}
	#endregion
}
/// <summary>
/// One leaderboard row's data. The player's own row is marked with isMy. Clone copies every field
/// into a new instance.
/// </summary>
public class RecordVideoData
{
	public int showTimesIndex;
	public string showName = string.Empty;
	public bool isMy;
	public string avatarImage = "50head/role_1";
	public int likesNum = 0;
	public int timeBaseFactor = 60;
	public string saveTime = string.Empty;
    public int fansNum = 0;
	public int videoDataIndex;
	public int rankChangeStatus;
	/// <summary>
	/// 当前排名
	/// </summary>
	public int curRankIndex;
	public RecordVideoData()
	{
	}

	public RecordVideoData Clone()
	{
		return new RecordVideoData()
		{
			showTimesIndex = showTimesIndex,
			showName = showName,
			isMy = isMy,
			avatarImage = avatarImage,
			likesNum = likesNum,
			timeBaseFactor = timeBaseFactor,
			saveTime = saveTime,
            fansNum = fansNum,
			videoDataIndex = videoDataIndex,
			rankChangeStatus = rankChangeStatus,
			curRankIndex = curRankIndex
		};
	}
}
