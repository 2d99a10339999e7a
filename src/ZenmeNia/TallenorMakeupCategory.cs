/*
 * The nine makeup categories, used as the keys of each category's executor.
 */
namespace ZenmeNia
{
	public enum TallenorMakeupCategory
	{
		Cheek,
		Lipgloss,
		Lipstick,
		Painting,
		Eyeshadow,
		Eyeline,
		Eyelash,
		Eyebrow,
		Eyecolor,
	}
}
