namespace Game
{
	/// <summary>
	/// The body parts of a role that have their own renderer.
	/// </summary>
	public enum TallenorRoleRendererID
	{
		Head,
		Body,
		Arm,
		Leg,
		EyeBall,
		EyeBrow,
		Eyelash,
	}
}
