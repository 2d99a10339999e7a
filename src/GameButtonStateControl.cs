using System;
using Game;
using TabTale;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Lock state of an item button. An item is locked by a purchase (IAP: the mini store of its
/// product opens), by a rewarded video (RV: a watched ad releases it for the session, shown as
/// "get free"), or until a semester is reached. Owning the item's product unlocks it either way.
/// Work is what a tap on the item does: a free or released item goes on to OnReleased. The labels
/// follow UpdateRvStatusSignal, which tells that rewarded-video releases were cleared.
/// </summary>
public class GameButtonStateControl : TallenorLockableStateControl
{
    private const string SemesterPopupPath = "RequestSemesterPopup";

    [SerializeField]
    private GameObject m_LockLabel;
    [SerializeField]
    private GameObject m_FreeLabel;

    /// <summary>What a tap does once the item may be used.</summary>
    public Action OnReleased;

    /// <summary>Raised when a rewarded video releases the item.</summary>
    public Action onTempUnlocked;

    public bool IsSemesterLock { get; set; }
    public bool lockTypeIsSemester;
    public int SemesterNum;

    private TallenorLockableItemData m_ItemData;
    private ITallenorLockableStateModel m_StateModel;
    private GameElementData m_RequestedAd;
    private UpdateRvStatusSignal m_RvStatusSignal;

    public GameObject LockLabel
    {
        get { return m_LockLabel; }
    }

    /// <summary>The item may be used: it is free, a watched video released it, or its product is owned.</summary>
    public bool IsPurchased
    {
        get
        {
            if (m_ItemData == null || m_ItemData.lockType == TallenorLockType.Non || m_StateModel.IsReleased(m_ItemData.itemId))
            {
                return true;
            }
            return TallenorRoot.GetInstance<GameGlobalData>().IsPurchased(m_ItemData.storeProductId);
        }
    }

    public bool IsLocked
    {
        get
        {
            return IsSemesterLock || !IsPurchased;
        }
    }

    public LabelState CurLabelState
    {
        get
        {
            if (!IsLocked)
            {
                return LabelState.None;
            }
            return !IsSemesterLock && m_ItemData.lockType == TallenorLockType.RV ? LabelState.GetFree : LabelState.Lock;
        }
    }

    public void InitState(TallenorLockableItemData pItemData, ITallenorLockableStateModel pStateModel)
    {
        m_ItemData = pItemData;
        m_StateModel = pStateModel;
        if (m_RvStatusSignal == null)
        {
            m_RvStatusSignal = TallenorRoot.GetInstance<UpdateRvStatusSignal>();
            m_RvStatusSignal.AddListener(UpdateLabels);
        }
        UpdateLabels();
    }

    private void OnDestroy()
    {
        if (m_RvStatusSignal != null)
        {
            m_RvStatusSignal.RemoveListener(UpdateLabels);
        }
    }

    public void Work()
    {
        if (!IsLocked)
        {
            Release();
            return;
        }
        if (IsSemesterLock)
        {
            TallenorMainController.ShowPopup(SemesterPopupPath, IModalMaskType.NonMasked, TallenorAudioID.None);
            return;
        }
        if (m_ItemData.lockType == TallenorLockType.RV)
        {
            RequestRewardedAd();
        }
        else
        {
            GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
            GameFlurry.m_CurStoreItem = m_ItemData.flurryKey;
            TallenorMainController.Instance.ShowMiniStorePopup(m_ItemData.storeProductId, TallenorMiniStoreOpenType.ItemClickMiniStore);
        }
    }

    private void RequestRewardedAd()
    {
        RewardedAdResultSignal tResultSignal = TallenorRoot.GetInstance<RewardedAdResultSignal>();
        tResultSignal.RemoveListener(OnRewardedAdResult);
        tResultSignal.AddListener(OnRewardedAdResult);
        m_RequestedAd = new GameElementData(GameElementType.State, m_ItemData.itemId, 0);
        TallenorRoot.GetInstance<RequestRewardedAdsSignal>().Dispatch(m_RequestedAd);
    }

    private void OnRewardedAdResult(bool pResult, GameElementData pData)
    {
        if (pData != m_RequestedAd)
        {
            return;
        }
        TallenorRoot.GetInstance<RewardedAdResultSignal>().RemoveListener(OnRewardedAdResult);
        m_RequestedAd = null;
        if (!pResult || this == null)
        {
            return;
        }
        m_StateModel.Release(m_ItemData.itemId);
        if (onTempUnlocked != null)
        {
            onTempUnlocked();
        }
        Release();
    }

    private void Release()
    {
        UpdateLabels();
        if (OnReleased != null)
        {
            OnReleased();
        }
    }

    private void UpdateLabels()
    {
        LabelState tState = CurLabelState;
        if (m_LockLabel != null)
        {
            m_LockLabel.SetActive(tState == LabelState.Lock);
        }
        if (m_FreeLabel != null)
        {
            m_FreeLabel.SetActive(tState == LabelState.GetFree);
        }
    }
}
