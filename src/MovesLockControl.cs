/*
 * Draws a lock frame over a run of move cells in a sibling grid, covering the moves that one dance
 * class level adds, and hides the frame once that class has a recorded status of zero or more or
 * the dance's store item is purchased. InitLockControl must be called first: it reads the start
 * index and count from the locked-moves list, builds the localized title and starts InitLockUis,
 * which waits a frame before placing and sizing the frame. Both the coroutine and the store-update
 * signal go through PlayUnlockEffect, which plays the particle burst only while the record key is
 * absent and then stores it.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using System.Collections.Generic;
using Game;
using ZenmeNia;
using UnityEngine.UI;

public class MovesLockControl : GameView
{
	public RectTransform frameRectTrans;
	public Text titleText;
    public ParticleSystem effectParticle;

	[Inject]
	public GameRecordStateModel recordStateModel { get; set; }

	[Inject]
    public GameGLDData gldData { get; set; }

    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    /// <summary>
    /// Sibling index, under this view's parent, of the first move cell covered by the frame.
    /// </summary>
    int startMoveIndex;
    GameClassData selfClassData;
    CanvasGroup selfCanvasGroup;
    private string recordKey;

    DanceType curDanceType = DanceType.Ballet;
    int lockMoveCount = 1;

    /// <summary>
    /// The store-update subscription means a purchase made while this view is open hides the frame
    /// at once.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners ();
		storeUpdateSignal.AddListener(StoreUpdateEvent);
    }

    protected override void RemoveListeners ()
    {
        storeUpdateSignal.RemoveListener(StoreUpdateEvent);
        base.RemoveListeners ();
    }

    public void InitLockControl(DanceType pType, GameClassData pClassData)
    {
        selfCanvasGroup = GetComponent<CanvasGroup> ();

        curDanceType = pType;
        selfClassData = pClassData;

        // The list holds level boundaries: entry n is the first move index of level n, so the
        // count is entry n+1 minus entry n. For example, [0, 3, 7] at level 1 gives start 3 and
        // count 4. The list needs at least m_DanceLevel + 2 entries.
        List<int> pLockMvoesList = recordStateModel.GetLockedMovesByDance (curDanceType);
        startMoveIndex = pLockMvoesList [pClassData.m_DanceLevel];
        lockMoveCount = pLockMvoesList [pClassData.m_DanceLevel + 1] - pLockMvoesList [pClassData.m_DanceLevel];


        if (pClassData.m_DanceType == DanceType.Ballet) {
            titleText.text = GameLocalization.Get ("txt_name_ballet");
        } else if (pClassData.m_DanceType == DanceType.Jazz) {
            titleText.text = GameLocalization.Get ("txt_name_jazz");
        } else if (pClassData.m_DanceType == DanceType.Latin) {
            titleText.text = GameLocalization.Get ("txt_name_latin");
        } else {
            titleText.text = GameLocalization.Get ("txt_name_hiphop");
        }
        // Appends the one-based level, so level 0 shows as "<dance name> 1".
        titleText.text = string.Format ("{0} {1}", titleText.text, (pClassData.m_DanceLevel + 1).ToString ());

        // The key is built from the displayed, localized title, so its text changes with the
        // language.
        this.recordKey = "MovesLock_" + titleText.text;

		// A level that adds no moves shows no frame, and PlayUnlockEffect returns early for it.
		if (lockMoveCount < 1) {
			selfCanvasGroup.alpha = 0;
		}
		StartCoroutine (InitLockUis ());
    }

    void Start()
    {        
    }

    IEnumerator InitLockUis()
    {
		// Waiting for the end of the frame lets the layout place the move cells before their
		// positions are read.
		yield return new WaitForEndOfFrame();

		// The frame is centred on the midpoint of the first and last covered cells; cells at x 100
		// and x 300 put it at x 200.
		Vector3 pPos = transform.parent.GetChild (startMoveIndex).GetChild (0).position +
		               transform.parent.GetChild (startMoveIndex + lockMoveCount - 1).GetChild (0).position;
		frameRectTrans.transform.position = pPos * 0.5f;
        GridLayoutGroup pGride = transform.GetComponentInParent<GridLayoutGroup> ();
        // With no grid, cells are taken as 100 wide with 10 spacing, so 3 moves give 330. With a
        // grid, the width is count × (cell + spacing) − 10.
        if (pGride == null)
        {
            frameRectTrans.SetWidth(lockMoveCount * 100 + lockMoveCount * 10);
        }
        else
        {
            frameRectTrans.SetWidth(lockMoveCount * pGride.cellSize.x + lockMoveCount * pGride.spacing.x - 10);
        }
        // The particle shape is stretched to the frame width so the burst spans the whole frame.
        ParticleSystem.ShapeModule pShape = effectParticle.shape;
        pShape.scale = new Vector3(frameRectTrans.GetWidth(), effectParticle.shape.scale.y, effectParticle.shape.scale.z);

        // Checks the purchase state here as well, because the store signal may have fired before
        // this view existed.
        StoreUpdateEvent();
		if (recordStateModel.GetClassStatus (selfClassData.m_DanceType, selfClassData.m_DanceLevel) >= 0) {
            selfCanvasGroup.alpha = 0;
            PlayUnlockEffect();
		}
    }

    void StoreUpdateEvent()
    {
        if (globalData.IsPurchased(globalData.GetStoreIdByDance(curDanceType)))
        {
            selfCanvasGroup.alpha = 0;
            PlayUnlockEffect();
        }
    }
        
    void PlayUnlockEffect()
    {
        if (lockMoveCount < 1)
        {
            return;
        }
        // The stored key limits the burst to the first time this level is seen unlocked. On later
        // visits the frame only stays hidden.
        if (!recordStateModel.HasKey(recordKey))
        {
            effectParticle.Play();
            recordStateModel.SetData(recordKey, 1);
        }
    }
}
