using UnityEngine;

namespace TabTale
{
	/// <summary>On a modal's root: closing destroys the modal and tells its handle.</summary>
	public class AppModalView : MonoBehaviour
	{
		internal AppModalHandle Handle { get; set; }

		internal ModalityManager Manager { get; set; }

		private bool m_Closed;

		public void Close()
		{
			if (m_Closed)
			{
				return;
			}
			m_Closed = true;
			Destroy(gameObject);
			if (Manager != null)
			{
				Manager.OnClosed(this);
			}
			if (Handle != null)
			{
				Handle.OnClosed();
			}
		}
	}
}
