namespace ZenmeNia
{
	/// <summary>
	/// The face material layer a makeup category goes on.
	/// </summary>
	public enum TallenorMakeupPaintLayer
	{
		Head,
		Head_Layer1,
		Head_Layer2,
		Eye,
		EyeBrow,
		EyeLash,
	}
}
