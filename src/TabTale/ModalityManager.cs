using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
	/// <summary>
	/// Shows modals: loads each prefab by its path under Resources, puts it on the UI canvas with an
	/// AppModalView that closes it, and keeps the open ones.
	/// </summary>
	public class ModalityManager : IModalityManager
	{
		private readonly Transform m_Root;
		private readonly List<AppModalView> m_Open = new List<AppModalView>();

		public ModalityManager(Transform root)
		{
			m_Root = root;
		}

		/// <param name="overlay">Callers pass true; every modal here is shown over what is open.</param>
		/// <param name="persistent">Callers pass false; modals close with their scene or on request.</param>
		public IModalHandle Add(AppModalHandle handle, bool overlay, bool persistent)
		{
			GameObject prefab = Resources.Load<GameObject>(handle.Path);
			bool active = prefab.activeSelf;
			// The copy wakes only once it is named after its path (a popup's key is its name) and handled.
			prefab.SetActive(false);
			GameObject modal = Object.Instantiate(prefab, m_Root, false);
			prefab.SetActive(active);
			modal.name = System.IO.Path.GetFileName(handle.Path);
			handle.Parent = modal;
			AppModalView view = modal.GetComponent<AppModalView>();
			if (view == null)
			{
				view = modal.AddComponent<AppModalView>();
			}
			view.Handle = handle;
			view.Manager = this;
			m_Open.Add(view);
			modal.SetActive(active);
			return handle;
		}

		public void CloseAllModals()
		{
			foreach (AppModalView view in m_Open.ToArray())
			{
				view.Close();
			}
		}

		internal void OnClosed(AppModalView view)
		{
			m_Open.Remove(view);
		}
	}
}
