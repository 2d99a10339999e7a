/*
 * Carries the clicked category button to listeners such as the dress-up panel.
 */
using Game;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	public class TallenorDressupCategoryBtnClickSignal : Signal<TallenorDressupCategoryButton>
	{
	}
}
