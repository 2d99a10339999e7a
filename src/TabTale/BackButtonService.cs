/*
 * Offers a back-button press to the listeners, newest first, and stops at the first one that
 * reports it handled the press.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
	/// <summary>The device back button: the latest listener that handles a press takes it.</summary>
	public class BackButtonService : IBackButtonService
	{
		private readonly List<IBackButtonListener> m_Listeners = new List<IBackButtonListener>();

		public void AddListener(IBackButtonListener listener)
		{
			// Duplicates are skipped, so each listener is asked at most once per press.
			if (!m_Listeners.Contains(listener))
			{
				m_Listeners.Add(listener);
			}
		}

		public void RemoveListener(IBackButtonListener listener)
		{
			m_Listeners.Remove(listener);
		}

		public void HandleBackButtonPress()
		{
			Debug.Log("Back button pressed");
			for (int i = m_Listeners.Count - 1; i >= 0; i--)
			{
				if (m_Listeners[i].HandleBackButtonPress())
				{
					return;
				}
			}
		}
	}
}
