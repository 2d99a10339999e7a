using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A dress item worn by a role: its config and the renderers of its model.
	/// </summary>
	public class TallenorDressItemModelSet
	{
		private readonly GameObject m_Model;

		public TallenorDressItemModelSet(TallenorDressItemHolder itemHolder, GameObject model)
		{
			ItemHolder = itemHolder;
			m_Model = model;
			ItemRenderers = new List<SkinnedMeshRenderer>(model.GetComponentsInChildren<SkinnedMeshRenderer>(true));
		}

		public TallenorDressItemHolder ItemHolder { get; private set; }

		public List<SkinnedMeshRenderer> ItemRenderers { get; private set; }

		internal GameObject Model
		{
			get { return m_Model; }
		}

		public bool IsActive
		{
			get { return m_Model.activeSelf; }
			set { m_Model.SetActive(value); }
		}
	}
}
