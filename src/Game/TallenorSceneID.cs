namespace Game
{
	/// <summary>
	/// The game's scenes; TallenorStartModule subclasses register each with its engine scene and module.
	/// </summary>
	public enum TallenorSceneID
	{
		None,
		CoverPage,
		Map,
		Intro,
		DressupBallet,
		DressupJazz,
		DressupHiphop,
		DressupLatin,
		DanceStudioBallet,
		DanceStudioJazz,
		DanceStudioHiphop,
		DanceStudioLatin,
		Makeup,
		Clinic,
		Show,
		Showcase,
		Contest,
		Hairsalon,
		Spa,
		Gym,
		Shaping,
		Club,
		GOD
	}
}
