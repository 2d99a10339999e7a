using System;
using Game;

namespace ZenmeNia
{
	/// <summary>Two press sounds of a drag button: First while FirstUsed, otherwise Second.</summary>
	[Serializable]
	public class TallenorClickAudio
	{
		public TallenorAudioID First = TallenorAudioID.Button_Click_01;
		public TallenorAudioID Second = TallenorAudioID.Button_Click_01;
		public bool FirstUsed = true;
	}
}
