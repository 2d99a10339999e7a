using System;
using UnityEngine;

namespace TabTale
{
	/// <summary>An open modal: its root object, and an event when it has closed.</summary>
	public interface IModalHandle
	{
		GameObject Parent { get; }

		event Action<IModalHandle> CloseCompleteEvent;
	}
}
