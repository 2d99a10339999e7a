using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Creates roles. The player's role (CurRole) is made once, from the chosen girl's config, in the
	/// saved outfit (over the items the girl comes with, category by category) and look, and kept
	/// across scenes; its dress changes are saved. Temporary roles belong to the scene that makes
	/// them.
	/// </summary>
	public class TallenorRoleControl
	{
		private TallenorRoleEntity m_CurRole;
		private TallenorRoleDressRecordModel m_DressRecord;

		public TallenorRoleDressRecordModel DressRecord
		{
			get
			{
				if (m_DressRecord == null)
				{
					m_DressRecord = new TallenorRoleDressRecordModel();
				}
				return m_DressRecord;
			}
		}

		public TallenorRoleEntity CurRole
		{
			get
			{
				if (m_CurRole == null)
				{
					Game.GameGlobalData globalData = TallenorRoot.GetInstance<Game.GameGlobalData>();
					m_CurRole = CreateTempRole(globalData.GetRoleConfigID(globalData.GetRoleId()), "Player");
					Object.DontDestroyOnLoad(m_CurRole.gameObject);
					m_CurRole.Dress.AddDressItem(DressRecord.DressIds);
					m_CurRole.IsDressRecordActive = true;
					TallenorRoot.GetInstance<ShapingRoleData>().SetRoleData(m_CurRole, globalData.curRoleInfos);
				}
				return m_CurRole;
			}
		}

		/// <summary>
		/// A role of the config id roleId, named roleName. With autoPlay it goes on through its
		/// scene's animations by itself.
		/// </summary>
		public TallenorRoleEntity CreateTempRole(string roleId, string roleName, Transform parent = null, bool autoPlay = true)
		{
			GameObject roleObject = new GameObject(roleName);
			if (parent != null)
			{
				roleObject.transform.SetParent(parent, false);
			}
			TallenorRoleEntity role = roleObject.AddComponent<TallenorRoleEntity>();
			role.Init(TallenorRoot.GetInstance<TallenorAssetControl>().ConfigHolder.GetRoleHolder(roleId));
			role.Animation.SetAutoSwithEnable(autoPlay);
			return role;
		}
	}
}
