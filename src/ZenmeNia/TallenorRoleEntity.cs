using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A character in a scene: its animation, dress, body and shadow. It starts in the items its
	/// role comes with. While IsDressRecordActive, each change of its dress is saved as the
	/// player's outfit.
	/// </summary>
	public class TallenorRoleEntity : MonoBehaviour
	{
		public bool IsDressRecordActive { get; set; }

		public TallenorRoleHolder RoleHolder { get; private set; }

		public CCCharacterAnimation Animation { get; private set; }

		public TallenorRoleDress Dress { get; private set; }

		public TallenorRoleBody Body { get; private set; }

		public TallenorRoleShadow Shadow { get; private set; }

		public void Init(TallenorRoleHolder roleHolder)
		{
			RoleHolder = roleHolder;
			TallenorLoad.GetOrAddComponent<Animator>(gameObject);
			Animation = TallenorLoad.GetOrAddComponent<CCCharacterAnimation>(gameObject);
			Dress = new TallenorRoleDress(this);
			Body = new TallenorRoleBody(this);
			// The role's own head model is worn as its "head" item, onto which scenes lay extra material layers.
			Dress.AddDressItem("head");
			Dress.AddDressItem(roleHolder.defaultItemIds);
			GameObject shadow = new GameObject("shadow");
			shadow.transform.SetParent(transform, false);
			shadow.AddComponent<MeshRenderer>();
			Shadow = shadow.AddComponent<TallenorRoleShadow>();
			Shadow.FollowTarget = transform;
		}
	}
}
