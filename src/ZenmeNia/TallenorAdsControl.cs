using UnityEngine;

namespace ZenmeNia
{
	/// <summary>Rewarded video state as the game asks for it.</summary>
	public class TallenorAdsControl
	{
		/// <summary>Whether a rewarded video is ready to show: the ads service here never fills one.</summary>
		public bool RVReady
		{
			get
			{
				Debug.Log("AdsControl: RVReady asked: no rewarded video is available");
				return false;
			}
		}
	}
}
