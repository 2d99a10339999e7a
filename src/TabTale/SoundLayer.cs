namespace TabTale
{
	/// <summary>A group of sounds that can be muted together.</summary>
	public enum SoundLayer
	{
		Main
	}
}
