using System;
using UnityEngine;

namespace TabTale
{
	/// <summary>A modal to show: the prefab path under Resources and its mask.</summary>
	public class AppModalHandle : IModalHandle
	{
		public AppModalHandle(string path, IModalMaskType maskType)
		{
			Path = path;
			MaskType = maskType;
		}

		public string Path { get; private set; }

		public IModalMaskType MaskType { get; private set; }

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
