using System.Collections.Generic;
using ZenmeNia;

namespace TabTale
{
	/// <summary>Plays sounds by layer; the main layer is muted while the game's sound is off.</summary>
	public class SoundManager
	{
		public bool IsLayerMuted(SoundLayer layer)
		{
			return !TallenorAudio.IsOn;
		}

		/// <summary>Plays one of the sounds, picked at random.</summary>
		public void PlaySound(List<string> sounds, SoundLayer layer, bool loop)
		{
			if (sounds.Count > 0 && !IsLayerMuted(layer))
			{
				TallenorAudio.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Count)], loop);
			}
		}
	}
}
