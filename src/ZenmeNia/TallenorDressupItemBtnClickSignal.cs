/*
 * Carries the clicked dress-up item button to whoever listens for it.
 */
using Game;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	public class TallenorDressupItemBtnClickSignal : Signal<TallenorDressupItemButton>
	{
	}
}
