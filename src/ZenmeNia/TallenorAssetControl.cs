using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Holds the dress and role config, read from its data file when first asked for.
	/// </summary>
	public class TallenorAssetControl
	{
		private const string ConfigPath = "config/TallenorAssetConfig";

		private TallenorAssetConfigHolder m_ConfigHolder;

		public TallenorAssetConfigHolder ConfigHolder
		{
			get
			{
				if (m_ConfigHolder == null)
				{
					m_ConfigHolder = new TallenorAssetConfigHolder(Resources.Load<TextAsset>(ConfigPath).text);
				}
				return m_ConfigHolder;
			}
		}
	}
}
