/*
 * Mini-store popup that swaps the store ID, and the scene lock manager's open store ID, for the A
 * or B test variant in OnRegister. Start then filters its two button columns against MiniStoreID,
 * shows itself, dispatches the shown signal and loads the title and pack images. The left column
 * keeps the current store plus any full-game, full-version or no-ads button; the right column
 * keeps either Spa or Doctor buttons depending on the current store.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.Events;
using Game;
using UnityEngine.UI;

public class GameMiniStorePopup : MiniStoreManager {
    public GameObject storeItemsParent;
	public GameObject storeItemsParent_Right;
	public Image danceImage;

	[SerializeField]
	private Image m_TitleImage;

	protected override void OnRegister ()
	{
		base.OnRegister ();

		m_ScaleParent.transform.localScale = Vector3.zero;
        GameGlobalData data = TallenorRoot.GetInstance<GameGlobalData>();

        // With no A/B type (None), both IDs stay as they are.
        switch (GameABTestControl.Instance.curABTestType)
        {
            case ABTestType.ATest:
                MiniStoreID = data.GetATestAdjustStoreId(MiniStoreID);
                SceneLockManager.OpenMiniStoreID = data.GetATestAdjustStoreId(SceneLockManager.OpenMiniStoreID);
                break;
            case ABTestType.BTest:
                MiniStoreID = data.GetBTestAdjustStoreId(MiniStoreID);
                SceneLockManager.OpenMiniStoreID = data.GetBTestAdjustStoreId(SceneLockManager.OpenMiniStoreID);
                break;
        }

        

	}

	protected override void Start()
	{
		InitStoreButton ();
		InitStoreButton_Right ();
		Init();
		ShowPopup();
		popupShowSignal.Dispatch(m_PopupKey);

		if (m_TitleImage != null)
		{
			// The localized string itself is used as the Resources path of the title sprite.
			m_TitleImage.sprite = Resources.Load<Sprite>(GetTitleSpriteById);
		}

		if (danceImage != null)
		{
			danceImage.sprite = Resources.Load<Sprite>(GetSpriteById);
		}
	}
	private void InitStoreButton()
	{
		var buttonArr = storeItemsParent.GetComponentsInChildren<TallenorStoreItemButton>(); 
		for(int i = 0; i < buttonArr.Length; i++)
		{
			if(storeItemEnable(buttonArr[i].StoreID))
			{
				buttonArr[i].gameObject.SetActive(true);
			}
			else
			{
				Destroy(buttonArr[i].gameObject);
			}
		}
	}

	private void InitStoreButton_Right()
	{
		var buttonArr = storeItemsParent_Right.GetComponentsInChildren<TallenorStoreItemButton>(); 
        // Example: in the Doctor store a Spa button stays and a Doctor button is destroyed; in any
        // other store only Doctor buttons stay.
        for (int i = 0; i < buttonArr.Length; i++)
        {
            if (MiniStoreID == TallenorStoreID.Doctor)
            {
                if (buttonArr[i].StoreID == TallenorStoreID.Spa)
                {
                    buttonArr[i].gameObject.SetActive(true);
                }
                else
                {
                    Destroy(buttonArr[i].gameObject);
                }
            }
            else if (buttonArr[i].StoreID == TallenorStoreID.Doctor)
            {
                buttonArr[i].gameObject.SetActive(true);
            }
            else
            {
                Destroy(buttonArr[i].gameObject);
            }
        }
	}
    private bool storeItemEnable(TallenorStoreID pStoreId)
    {
        // The store the popup was opened for is always kept, even if it is not in the list below.
        if (pStoreId == MiniStoreID)
        {
            return true;
        }
		
        switch (pStoreId)
        {
			case TallenorStoreID.FullGame:
			case TallenorStoreID.FullVersion:
			case TallenorStoreID.NoAds:
            case TallenorStoreID.FullGame_A:
            case TallenorStoreID.FullVersion_A:
            case TallenorStoreID.NoAds_A:
            case TallenorStoreID.FullGame_B:
            case TallenorStoreID.FullVersion_B:
            case TallenorStoreID.NoAds_B:
                return true;
            default:
                return false;
        }
    }

	private string GetSpriteById
	{
		get
		{
			// Only the four unsuffixed pack IDs have their own image; any other ID, including the
			// _A and _B pack variants, falls back to the ballet image.
			switch (MiniStoreID)
			{
				case TallenorStoreID.BalletPack:
					return "mini_b_ballet";
				case TallenorStoreID.HipHopPack:
					return "mini_b_hiphop";
				case TallenorStoreID.JazzPack:
					return "mini_b_jazz";
				case TallenorStoreID.LatinPack:
					return "mini_b_latin";
                default:
					return "mini_b_ballet";
			}
		}
	}
		
	private string GetTitleSpriteById
	{
		get
		{
			switch (MiniStoreID)
			{
				case TallenorStoreID.BalletPack:
					return GameLocalization.Get("texture_store_b_product_title_ballet");
				case TallenorStoreID.HipHopPack:
					return GameLocalization.Get("texture_store_b_product_title_hiphop");
				case TallenorStoreID.JazzPack:
					return GameLocalization.Get("texture_store_b_product_title_jazz");
				case TallenorStoreID.LatinPack:
					return GameLocalization.Get("texture_store_b_product_title_latin");
                default:
					return GameLocalization.Get("texture_store_b_product_title_ballet");
			}
		}
	}
}
