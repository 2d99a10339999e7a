/*
 * Gives a role its body parts on demand: GetRenderer makes one named renderer object under the
 * role the first time an id is asked for and returns that same renderer afterwards, and GetBone
 * maps a bone id to a named bone of the role's dress skeleton.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A role's own body: one renderer per body part, and its bones.
	/// </summary>
	public class TallenorRoleBody
	{
		private readonly TallenorRoleEntity m_Role;
		/// <summary>
		/// Filled lazily by GetRenderer, one entry per rendererID.
		/// </summary>
		private readonly Dictionary<TallenorRoleRendererID, SkinnedMeshRenderer> m_Renderers = new Dictionary<TallenorRoleRendererID, SkinnedMeshRenderer>();

		public TallenorRoleBody(TallenorRoleEntity role)
		{
			m_Role = role;
		}

		public SkinnedMeshRenderer GetRenderer(TallenorRoleRendererID rendererID)
		{
			SkinnedMeshRenderer renderer;
			if (!m_Renderers.TryGetValue(rendererID, out renderer))
			{
				GameObject part = new GameObject(rendererID.ToString());
				part.transform.SetParent(m_Role.transform, false);
				renderer = part.AddComponent<SkinnedMeshRenderer>();
				m_Renderers.Add(rendererID, renderer);
			}
			return renderer;
		}

		public Transform GetBone(TallenorRoleBoneID boneID)
		{
			switch (boneID)
			{
				case TallenorRoleBoneID.Head:
					// Dress.GetBone makes this bone under the root bone if it does not exist yet.
					return m_Role.Dress.GetBone("Bip001 Head");
			}
			// Any other id gets null.
			return null;
		}
	}
}
