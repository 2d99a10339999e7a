using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Holds the sub-modules in force: adding one sets it up (its bindings come into force), removing
	/// one cleans it.
	/// </summary>
	public class TallenorModuleContainer : MonoBehaviour
	{
		private readonly List<TallenorModuleBase> m_Modules = new List<TallenorModuleBase>();

		public void AddModule<T>() where T : TallenorModuleBase, new()
		{
			T module = new T();
			m_Modules.Add(module);
			module.Init();
		}

		public void RemoveModule<T>() where T : TallenorModuleBase
		{
			TallenorModuleBase module = m_Modules.Find(m => m is T);
			if (module != null)
			{
				module.Clean();
				m_Modules.Remove(module);
			}
		}
	}
}
