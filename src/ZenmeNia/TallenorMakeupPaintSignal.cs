using strange.extensions.signal.impl;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched for each point painted: its texture position and the category painted.
	/// </summary>
	public class TallenorMakeupPaintSignal : Signal<Vector2, TallenorMakeupCategory>
	{
	}
}
