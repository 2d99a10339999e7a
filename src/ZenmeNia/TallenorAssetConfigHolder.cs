using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The dress and role config. An item id names its category as its last word before the
	/// numbers ("ballet_skirts_002_001" is a "skirts" item, "hair_013_001" a "hair" item), unless
	/// the config lists it under another category; the config gives each category its cover
	/// layer, each role its wardrobe and the items it comes with, and each wardrobe its items by
	/// dance group with their locks, prices and the semester some of them wait for.
	/// </summary>
	public class TallenorAssetConfigHolder
	{
		private readonly Dictionary<string, TallenorDressCategoryHolder> m_Categories = new Dictionary<string, TallenorDressCategoryHolder>();
		private readonly Dictionary<string, string> m_ItemCategories = new Dictionary<string, string>();
		private readonly Dictionary<string, TallenorDressItemHolder> m_Items = new Dictionary<string, TallenorDressItemHolder>();
		private readonly Dictionary<string, TallenorRoleHolder> m_Roles = new Dictionary<string, TallenorRoleHolder>();
		private readonly Dictionary<string, List<TallenorRoleDressItemHolder>> m_RoleItems = new Dictionary<string, List<TallenorRoleDressItemHolder>>();
		private readonly Dictionary<string, List<string>> m_GroupCategories = new Dictionary<string, List<string>>();

		public TallenorAssetConfigHolder(string json)
		{
			JsonData config = JsonMapper.ToObject(json);
			JsonData categories = config["categories"];
			for (int i = 0; i < categories.Count; i++)
			{
				TallenorDressCategoryHolder category = GetCategoryHolder((string)categories[i]["id"]);
				category.coverLayer = (TallenorDressCoverLayer)Enum.Parse(typeof(TallenorDressCoverLayer), (string)categories[i]["coverLayer"]);
			}
			JsonData items = config["items"];
			for (int i = 0; i < items.Count; i++)
			{
				m_ItemCategories[(string)items[i]["id"]] = (string)items[i]["category"];
			}
			JsonData roles = config["roles"];
			for (int i = 0; i < roles.Count; i++)
			{
				string roleId = (string)roles[i]["id"];
				List<string> defaultItemIds = new List<string>();
				if (roles[i].ContainsKey("defaultItems"))
				{
					JsonData defaultItems = roles[i]["defaultItems"];
					for (int j = 0; j < defaultItems.Count; j++)
					{
						defaultItemIds.Add((string)defaultItems[j]);
					}
				}
				m_Roles[roleId] = new TallenorRoleHolder((string)roles[i]["dressId"], defaultItemIds);
			}
			JsonData roleItems = config["roleItems"];
			for (int i = 0; i < roleItems.Count; i++)
			{
				JsonData entry = roleItems[i];
				AddRoleItem((string)entry["dressId"], (string)entry["group"], GetItemHolder((string)entry["id"]),
					(TallenorLockType)Enum.Parse(typeof(TallenorLockType), (string)entry["lockType"]), (int)entry["price"],
					entry.ContainsKey("semester") ? (int)entry["semester"] : 0);
			}
		}

		public TallenorDressItemHolder GetItemHolder(string itemId)
		{
			TallenorDressItemHolder holder;
			if (!m_Items.TryGetValue(itemId, out holder))
			{
				string categoryId;
				if (!m_ItemCategories.TryGetValue(itemId, out categoryId))
				{
					categoryId = CategoryOf(itemId);
				}
				holder = new TallenorDressItemHolder(itemId, GetCategoryHolder(categoryId));
				m_Items.Add(itemId, holder);
			}
			return holder;
		}

		/// <summary>
		/// A role missing from the config wears from a wardrobe of its own name and comes with nothing.
		/// </summary>
		public TallenorRoleHolder GetRoleHolder(string roleId)
		{
			TallenorRoleHolder holder;
			if (!m_Roles.TryGetValue(roleId, out holder))
			{
				holder = new TallenorRoleHolder(roleId, new List<string>());
				m_Roles.Add(roleId, holder);
			}
			return holder;
		}

		/// <summary>
		/// The categories a wardrobe offers for a dance group, in config order.
		/// </summary>
		public List<string> GetRoleCategoryIds(string dressId, string group)
		{
			return m_GroupCategories.GetValue(GroupKey(dressId, group)) ?? new List<string>();
		}

		public List<TallenorRoleDressItemHolder> GetRoleItemHolders(string dressId, string group, string categoryId)
		{
			return m_RoleItems.GetValue(RoleItemKey(dressId, group, categoryId)) ?? new List<TallenorRoleDressItemHolder>();
		}

		/// <summary>
		/// A random item of the category, or null when the wardrobe has none.
		/// </summary>
		public TallenorRoleDressItemHolder GetRoleRandomItemHolder(string dressId, string group, string categoryId)
		{
			List<TallenorRoleDressItemHolder> list = GetRoleItemHolders(dressId, group, categoryId);
			if (list.Count == 0)
			{
				Debug.LogError(string.Format("No {0} items for {1} in {2}", categoryId, group, dressId));
				return null;
			}
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		private void AddRoleItem(string dressId, string group, TallenorDressItemHolder item, TallenorLockType lockType, int price, int semester)
		{
			string categoryId = item.ParentHolder.id;
			string key = RoleItemKey(dressId, group, categoryId);
			List<TallenorRoleDressItemHolder> list;
			if (!m_RoleItems.TryGetValue(key, out list))
			{
				list = new List<TallenorRoleDressItemHolder>();
				m_RoleItems.Add(key, list);
				string groupKey = GroupKey(dressId, group);
				if (!m_GroupCategories.ContainsKey(groupKey))
				{
					m_GroupCategories.Add(groupKey, new List<string>());
				}
				m_GroupCategories[groupKey].Add(categoryId);
			}
			list.Add(new TallenorRoleDressItemHolder(item, lockType, price, list.Count, semester));
		}

		private TallenorDressCategoryHolder GetCategoryHolder(string categoryId)
		{
			TallenorDressCategoryHolder category;
			if (!m_Categories.TryGetValue(categoryId, out category))
			{
				category = new TallenorDressCategoryHolder();
				category.id = categoryId;
				m_Categories.Add(categoryId, category);
			}
			return category;
		}

		private static string GroupKey(string dressId, string group)
		{
			return dressId + "/" + group;
		}

		private static string RoleItemKey(string dressId, string group, string categoryId)
		{
			return GroupKey(dressId, group) + "/" + categoryId;
		}

		private static string CategoryOf(string itemId)
		{
			string[] words = itemId.Split('_');
			for (int i = words.Length - 1; i >= 0; i--)
			{
				int number;
				if (!int.TryParse(words[i], out number))
				{
					return words[i];
				}
			}
			return itemId;
		}
	}
}
