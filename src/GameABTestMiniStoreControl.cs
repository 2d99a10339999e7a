/*
 * Closes the modal view it is attached to and opens the mini-store popup chosen by the stored A/B
 * test type: a B-test dance pack gets the B layout, and every other case gets the A layout.
 */
using UnityEngine;
using ZenmeNia;
using Game;

public class GameABTestMiniStoreControl : MonoBehaviour
{
    /// <summary>
    /// True for the ballet, hip-hop, jazz and Latin packs, whether in their plain, _A or _B form.
    /// </summary>
    bool isDanceMiniStore
    {
        get
        {
            switch (MiniStoreManager.MiniStoreID)
            {
                case TallenorStoreID.BalletPack:
                case TallenorStoreID.HipHopPack:
                case TallenorStoreID.JazzPack:
                case TallenorStoreID.LatinPack:

                case TallenorStoreID.BalletPack_A:
                case TallenorStoreID.HipHopPack_A:
                case TallenorStoreID.JazzPack_A:
                case TallenorStoreID.LatinPack_A:

                case TallenorStoreID.BalletPack_B:
                case TallenorStoreID.HipHopPack_B:
                case TallenorStoreID.JazzPack_B:
                case TallenorStoreID.LatinPack_B:
                    return true;
                default:
                    return false;
            }
        }
    }

    void Start()
    {
        this.GetComponent<TabTale.AppModalView>().Close();
        // GameABTestControl.Instance must already be set; with no stored type the value is None
        // and the default branch opens the A layout.
        ABTestType curABTestType = GameABTestControl.Instance.curABTestType;
        switch (curABTestType)
        {
            case ABTestType.BTest:
                if (isDanceMiniStore)
                {
                    TallenorMainController.ShowPopup(TallenorStoreKey.MiniStorePopupPath_Btest, TabTale.IModalMaskType.NonMasked);
                }
                else
                {
                    TallenorMainController.ShowPopup(TallenorStoreKey.MiniStorePopupPath_ATest, TabTale.IModalMaskType.NonMasked);
                }
                break;
            default:
                TallenorMainController.ShowPopup(TallenorStoreKey.MiniStorePopupPath_ATest, TabTale.IModalMaskType.NonMasked);
                break;
        }

    }
}
