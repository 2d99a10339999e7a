using UnityEngine;

namespace TabTale
{
	/// <summary>On a modal's root: closing destroys the modal; once it is gone its handle tells it has closed.</summary>
	public class AppModalView : MonoBehaviour
	{
		private bool m_Closing;

		internal AppModalHandle Handle { get; set; }

		internal ModalityManager Manager { get; set; }

		public void Close()
		{
			if (!m_Closing)
			{
				m_Closing = true;
				Destroy(gameObject);
			}
		}

		/// <summary>A modal view put on an object by other means than the modality manager has no handle.</summary>
		private void OnDestroy()
		{
			if (Handle != null)
			{
				Manager.OnClosed(this);
				Handle.OnClosed();
			}
		}
	}
}
