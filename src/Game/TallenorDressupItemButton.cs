/*
 * A scrollable dress-up button shows one item's icon, with a selection marker that tracks whether
 * the current role wears that item, and clicking it toggles wearing the item. Create instantiates
 * the prefab and stores the item, and Init then loads the icon and syncs the marker. Every button
 * shares an injected click signal, so a dress change made through any button makes every button
 * re-check its marker. A store update signal rebuilds the lock state through InitStateControl, and
 * items that are not purchased or are semester-locked send clicks to that state control instead of
 * dressing.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class TallenorDressupItemButton : TallenorScrollDragButton
	{
		#region life cycle
		/// <summary>
		/// InitInfo runs right after instantiation because Init, ChangeStatus and OnClick all read
		/// m_DressItemData.
		/// </summary>
		public static TallenorDressupItemButton Create (string prefabsPath, TallenorRoleDressItemHolder item, Transform parent)
		{
			TallenorDressupItemButton button = TallenorLoad.Instantiate<TallenorDressupItemButton>(prefabsPath, parent, TallenorLoad.TransStayOption.Non);
			button.InitInfo(item);
			return button;
		}

		/// <summary>
		/// The GameObject is renamed to the item id, and OnClick later records that name in
		/// newItemsUsedList.
		/// </summary>
		protected void InitInfo (TallenorRoleDressItemHolder item)
		{
			m_DressItemData = item;
			name = item.id;
			price = item.price;
			Init();
		}
		#endregion
		
		#region references
		protected TallenorRoleDressItemHolder m_DressItemData;
		public TallenorRoleDressItemHolder DressupItemData 
		{
			get { return m_DressItemData;}
		}
		#endregion

		#region init UI
		[SerializeField]
		private Image m_Icon;
		[SerializeField]
		private Image m_Select;

		[Inject]
		public ShapingRoleData shapingRoleData {get;set;}
		[Inject]
		public TallenorStoreUpdateStateSignal storeUpdateSignal {get;set;}

		public Transform m_GoldTarget;
		public GameObject m_GoldLabel;
		public Animation priceAnim;

		[HideInInspector]
		public int price;
		[HideInInspector]
		public TallenorLockType selfPropertyLockType;
		[HideInInspector]
		public bool selfPropertySemesterType;

		private bool isSemesterLock = false;
		public bool IsSemesterLock
		{
			get {return isSemesterLock; } set {isSemesterLock = value;}
		}


		private int semesterNum;
		public int SemesterNum
		{
			get { return semesterNum; } set { semesterNum = value; }
		}
		protected void Init()
		{
			m_DressItemData.LinkedDressItemHolder.LoadIconImage (m_Icon, false);
			
			ChangeStatus();
		}
		#endregion

		#region mvcs
		protected override void OnUnRegister()
		{
			base.OnUnRegister();
		}
		protected override void AddListeners()
		{
			base.AddListeners();
			// Any button's click dispatch reaches every listening button, so all markers are
			// refreshed after each dress change.
			dressupItemBtnClickSignal.AddListener (OnDressupItemBtnClick);
			storeUpdateSignal.AddListener(StoreUpdateEvent);
		}
		protected override void RemoveListeners()
		{
			// Listeners are detached in reverse order of AddListeners, with the base class last.
			dressupItemBtnClickSignal.RemoveListener (OnDressupItemBtnClick);
			storeUpdateSignal.RemoveListener(StoreUpdateEvent);
			base.RemoveListeners();
		}

		void OnDressupItemBtnClick (TallenorDressupItemButton button)
		{
			ChangeStatus();
		}
		/// <summary>
		/// The marker is active exactly when the current role's dress reports this item id as worn.
		/// </summary>
		private void ChangeStatus()
		{
			if (roleControl.CurRole.Dress.ItemIsDressed(m_DressItemData.id) )
			{
				m_Select.gameObject.SetActive(true);
			}
			else
			{
				m_Select.gameObject.SetActive(false);
			}
		}

		public void UpdateNew ()
		{
		}

		[SerializeField]
		private GameObject m_New;
		public void ShowNew ()
		{
			if (m_New != null)
			{
				m_New.SetActive (true);
			}
		}

		public void HideNew ()
		{
			if (m_New != null)
			{
				m_New.SetActive (false);
			}
		}
		#endregion

		#region signal and model inject
		[Inject]
		public TallenorRoleControl roleControl {get;set;}
		[Inject] 
		public TallenorDressupItemBtnClickSignal dressupItemBtnClickSignal {get;set;}
		[Inject]
		public TallenorDressupData dressData { get; set; }
		#endregion

		private TallenorLockableStateControl lockStateControl;
		protected GameButtonStateControl m_ButtonState;
		
		/// <summary>
		/// If a state control exists and the item is unpurchased or semester-locked, Work takes the
		/// click and nothing is dressed. Otherwise the marker's visible state, not a fresh dress
		/// query, decides between adding and removing the item. The click signal is dispatched only
		/// from the completion callbacks.
		/// </summary>
		protected override void OnClick()
		{
			if (m_ButtonState != null)
			{
				if (!m_ButtonState.IsPurchased || m_ButtonState.IsSemesterLock)
				{
					m_ButtonState.Work ();
					return;
				} 
			}
			
			
			if (!m_Select.gameObject.activeInHierarchy)
			{
				roleControl.CurRole.Dress.AddDressItem (m_DressItemData.id, (modelSet) => {
					dressupItemBtnClickSignal.Dispatch (this);
				});

				// Any id containing "headdress" triggers the hat and hair swap on the shaping
				// data, and removal below reverses it.
				if (m_DressItemData.id.Contains ("headdress"))
				{
					shapingRoleData.SetHatRemoveHair (roleControl.CurRole);
				}
				// Items in the accessories or headdress category get the mesh effect, which plays
				// the same click sound. Other items play only the sound.
				if ((DressupItemData.LinkedDressItemHolder.ParentHolder.id == "accessories") || (DressupItemData.LinkedDressItemHolder.ParentHolder.id == "headdress"))
				{
					PlayEffect (m_DressItemData.id);
				}
				else
				{
					TallenorAudio.PlaySound (TallenorAudioID.Button_Click_15, false);
				}
			}
			else
			{
				roleControl.CurRole.Dress.RemoveDressItem (m_DressItemData.id, () =>
				                                           {
					dressupItemBtnClickSignal.Dispatch (this);
				});
				if (m_DressItemData.id.Contains ("headdress"))
				{
					shapingRoleData.SetHairRemoveHat (roleControl.CurRole);
				}
			}
			
			// The "new" badge is cleared on the first click, and the item is recorded by its name,
			// which is its id.
			if (m_New != null && m_New.activeInHierarchy)
			{
				HideNew();
				dressData.newItemsUsedList.Add (name);
			}
			
			onWork ();
		}

		[Inject]
		public GameGlobalData globalData { get; set; }

		void onWork ()
		{
			// During the first-time flow, each distinct item id is saved once, and the running
			// count is logged. For example, choosing a third distinct item logs 3, while
			// re-clicking an item already recorded logs nothing.
			if ( !recordStateModel.FlowCompleted && !recordStateModel.flowDuSelectItems.Contains (m_DressItemData.id) )
			{
				recordStateModel.flowDuSelectItems.Add (m_DressItemData.id);
				recordStateModel.SaveState ();
				TallenorFlurry.LogEvent ("FirstTimeFlow_27_DressUp_Progress", "items_chosen", recordStateModel.flowDuSelectItems.Count);
			}

			globalData.AddUsedItems(m_DressItemData.LinkedDressItemHolder.ParentHolder.id, m_DressItemData.id, selfPropertyLockType);
		}

		private void PlayEffect (string id)
		{
			// One skinned-mesh effect is created for each renderer of the worn item's model set.
			TallenorDressItemModelSet modelSet = roleControl.CurRole.Dress.GetDressItem (id);
			modelSet.ItemRenderers.ForEach (smr => {
				TallenorSkinnedMeshEffect.Create(smr);
			});
			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_15, false);
		}		

		[Inject]
		public TallenorDressStateModel dressStateModel { get; set; }

		[Inject]
		public GameRecordStateModel recordStateModel {get;set;}
		
		/// <summary>
		/// The item is unlocked when it is in the daily reward list, which also clears the semester
		/// lock, or when the current dance scene's store is purchased. Semester flags are copied to
		/// the state control only when they are set. OnReleased is pointed back at OnClick, so a
		/// release goes through the lock check again.
		/// </summary>
		public void InitStateControl ()
		{
			m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
			if (m_ButtonState == null) return;

			TallenorLockableItemData itemData = new TallenorLockableItemData ();
			itemData.itemId = m_DressItemData.id;
			itemData.storeProductId = TallenorStoreID.AllItems;
			itemData.price = m_DressItemData.price;
			itemData.lockType = m_DressItemData.lockType;
			if (recordStateModel.dailyRewardDuMuList.Contains(itemData.itemId)) {
			     itemData.lockType = TallenorLockType.Non;
			     isSemesterLock = false;
			}

			if (globalData.IsPurchased(GetCurDressSceneStoreID)) {
				itemData.lockType = TallenorLockType.Non;
			}
			// The item order is zero-based and padded to three digits. For example, order 4 in the
			// accessories category gives "<scene>_accessories_005".
			itemData.flurryKey = string.Format ("{0}_{1}_{2:D3}", GameFlurry.GetSceneFlurryName (globalData.CurSceneID), m_DressItemData.LinkedDressItemHolder.ParentHolder.id, m_DressItemData.order+1);

			if (isSemesterLock) {
				m_ButtonState.lockTypeIsSemester = true;
				m_ButtonState.IsSemesterLock = true;
				m_ButtonState.SemesterNum = semesterNum;
			}
			
			m_ButtonState.InitState (itemData, dressStateModel);
			m_ButtonState.OnReleased = OnClick;
		}



		void StoreUpdateEvent()
		{
			// A store change can unlock items, so the lock state is rebuilt from the current
			// purchase data.
			InitStateControl();
		}


		private TallenorStoreID GetCurDressSceneStoreID {
			get {
				// DressupBallet, DressupHiphop and DressupLatin each map to their own dance, and
				// every other scene falls through to Jazz.
				if (globalData.CurSceneID == TallenorSceneID.DressupBallet) return globalData.GetStoreIdByDance (DanceType.Ballet);
				else if (globalData.CurSceneID == TallenorSceneID.DressupHiphop) return globalData.GetStoreIdByDance (DanceType.Hiphop);
				else if (globalData.CurSceneID == TallenorSceneID.DressupLatin) return globalData.GetStoreIdByDance (DanceType.Latin);
				else return globalData.GetStoreIdByDance (DanceType.Jazz);
			}
		}
	}
}
