/*
 * Keeps a role's worn items, extra named models and skeleton bones, each as a child object of the
 * role. AddDressItem first clears the new item's category through RemoveDressItemByCategory, then
 * builds the model. Like RemoveDressItem, it then calls RecordDress, which copies the worn ids
 * into the player's saved outfit while the role's IsDressRecordActive is set. Bones are made
 * lazily, hanging under the root bone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// What a role wears. A role wears one item per category, so a new item replaces the one of
	/// its category. Dress objects are extra models (a number, a towel, ...) kept under a name.
	/// </summary>
	public class TallenorRoleDress
	{
		private const string RootBoneName = "Bip001";

		private readonly TallenorRoleEntity m_Role;
		/// <summary>
		/// Kept in put-on order, so GetAllDressIds and the saved outfit list ids in that order.
		/// </summary>
		private readonly List<TallenorDressItemModelSet> m_Items = new List<TallenorDressItemModelSet>();
		private readonly Dictionary<string, GameObject> m_Objects = new Dictionary<string, GameObject>();
		private readonly Dictionary<string, Transform> m_Bones = new Dictionary<string, Transform>();

		public TallenorRoleDress(TallenorRoleEntity role)
		{
			m_Role = role;
		}

		public void AddDressItem(string itemId, Action<TallenorDressItemModelSet> onDressed = null)
		{
			// An item already worn is not rebuilt or recorded again; onDressed still gets its
			// existing set.
			TallenorDressItemModelSet modelSet = GetDressItem(itemId);
			if (modelSet == null)
			{
				TallenorDressItemHolder holder = TallenorRoot.GetInstance<TallenorAssetControl>().ConfigHolder.GetItemHolder(itemId);
				// Keeps one item per category: with item A of category C worn, adding item B of C
				// destroys A's model before B is built. Each removal records the outfit too.
				RemoveDressItemByCategory(holder.ParentHolder.id);
				GameObject model = new GameObject(itemId);
				model.transform.SetParent(m_Role.transform, false);
				model.AddComponent<SkinnedMeshRenderer>();
				modelSet = new TallenorDressItemModelSet(holder, model);
				m_Items.Add(modelSet);
				RecordDress();
			}
			if (onDressed != null)
			{
				onDressed(modelSet);
			}
		}

		/// <summary>
		/// A later id of the same category replaces an earlier one; onDressed runs once, after all
		/// ids.
		/// </summary>
		public void AddDressItem(List<string> itemIds, Action onDressed = null)
		{
			foreach (string itemId in itemIds)
			{
				AddDressItem(itemId);
			}
			if (onDressed != null)
			{
				onDressed();
			}
		}

		public void RemoveDressItem(string itemId, Action onRemoved = null)
		{
			TallenorDressItemModelSet modelSet = GetDressItem(itemId);
			if (modelSet != null)
			{
				m_Items.Remove(modelSet);
				// Unity destroys the object at the end of the frame, but the item is no longer
				// worn from here on.
				UnityEngine.Object.Destroy(modelSet.Model);
				RecordDress();
			}
			if (onRemoved != null)
			{
				onRemoved();
			}
		}

		public void RemoveDressItem(List<string> itemIds)
		{
			// Loops over a copy, so the enumeration is not disturbed if itemIds changes meanwhile.
			foreach (string itemId in new List<string>(itemIds))
			{
				RemoveDressItem(itemId);
			}
		}

		public void RemoveDressItemByCategory(string categoryId)
		{
			RemoveDressItem(GetDressIdsByCategory(categoryId));
		}

		public bool ItemIsDressed(string itemId)
		{
			return GetDressItem(itemId) != null;
		}

		public TallenorDressItemModelSet GetDressItem(string itemId)
		{
			// Null when not worn, which decides whether adding or removing acts.
			return m_Items.Find(item => item.ItemHolder.id == itemId);
		}

		public List<TallenorDressItemModelSet> GetAllDressItems()
		{
			// A copy, so callers cannot change the worn list.
			return new List<TallenorDressItemModelSet>(m_Items);
		}

		public List<string> GetAllDressIds()
		{
			return m_Items.ConvertAll(item => item.ItemHolder.id);
		}

		public List<TallenorDressItemModelSet> GetDressItemsByCategory(string categoryId)
		{
			return m_Items.FindAll(item => item.ItemHolder.ParentHolder.id == categoryId);
		}

		public List<string> GetDressIdsByCategory(string categoryId)
		{
			return GetDressItemsByCategory(categoryId).ConvertAll(item => item.ItemHolder.id);
		}

		public void SetDressItemsActiveByCategory(string categoryId, bool isActive)
		{
			// Only changes IsActive; the items stay worn and recorded.
			GetDressItemsByCategory(categoryId).ForEach(item => item.IsActive = isActive);
		}

		public void SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer coverLayer, bool isActive)
		{
			m_Items.FindAll(item => item.ItemHolder.CoverLayer == coverLayer).ForEach(item => item.IsActive = isActive);
		}

		/// <summary>
		/// Puts the model at path on the role under objectName, replacing one of that name.
		/// </summary>
		public void AddDressObject(string objectName, string path)
		{
			// Clearing the name first keeps m_Objects.Add from throwing on a duplicate key.
			RemoveDressObject(objectName, true);
			GameObject dressObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
			dressObject.name = objectName;
			dressObject.transform.SetParent(m_Role.transform, false);
			m_Objects.Add(objectName, dressObject);
		}

		public void RemoveDressObject(string objectName, bool destroy)
		{
			GameObject dressObject;
			if (!m_Objects.TryGetValue(objectName, out dressObject))
			{
				return;
			}
			m_Objects.Remove(objectName);
			if (destroy)
			{
				UnityEngine.Object.Destroy(dressObject);
			}
			else
			{
				// The hidden object stays under the role but is no longer tracked, so removing
				// that name again does nothing.
				dressObject.SetActive(false);
			}
		}

		/// <summary>
		/// The bone of that name; the skeleton's bones hang under its root bone "Bip001".
		/// </summary>
		public Transform GetBone(string boneName)
		{
			Transform bone;
			if (!m_Bones.TryGetValue(boneName, out bone))
			{
				bone = new GameObject(boneName).transform;
				// The first non-root bone asked for also creates "Bip001" under the role:
				// GetBone("Bip001 Head") yields role/Bip001/Bip001 Head.
				bone.SetParent(boneName == RootBoneName ? m_Role.transform : GetBone(RootBoneName), false);
				m_Bones.Add(boneName, bone);
			}
			return bone;
		}

		private void RecordDress()
		{
			if (m_Role.IsDressRecordActive)
			{
				TallenorRoot.GetInstance<TallenorRoleControl>().DressRecord.DressIds = GetAllDressIds();
			}
		}

		/// <summary>
		/// Moves a model onto this role's skeleton, keeping its local placement.
		/// </summary>
		public void RebindModelBone(GameObject model)
		{
			// With false, the model keeps its local values, so its placement becomes relative to
			// the root bone.
			model.transform.SetParent(GetBone(RootBoneName), false);
		}
	}
}
