namespace ZenmeNia
{
	/// <summary>Finger gesture input: a view may force it on while touch is otherwise disabled.</summary>
	public class TallenorFingerControl
	{
		public bool ForceEnable { get; set; }
	}
}
