namespace ZenmeNia
{
	/// <summary>The game's table of sound names, bound for the framework by the start module.</summary>
	public interface ITallenorAudioData
	{
	}
}
