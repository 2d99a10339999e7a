using System;
using UnityEngine;

namespace TabTale
{
	/// <summary>A modal to show: the prefab path under Resources; no dimming mask is drawn here, so the mask type asked for is not kept.</summary>
	public class AppModalHandle : IModalHandle
	{
		public AppModalHandle(string path, IModalMaskType maskType)
		{
			Path = path;
		}

		public string Path { get; private set; }

		public GameObject Parent { get; internal set; }

		public event Action<IModalHandle> CloseCompleteEvent;

		internal void OnClosed()
		{
			if (CloseCompleteEvent != null)
			{
				CloseCompleteEvent(this);
			}
		}
	}
}
