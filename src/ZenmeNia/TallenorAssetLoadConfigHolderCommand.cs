/*
 * Forces the lazily built dress and role config into being, then logs it, adding the signal's note
 * in parentheses when the note is not empty.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>Loads the dress and role config when TallenorAssetLoadConfigHolderSignal is dispatched.</summary>
	public class TallenorAssetLoadConfigHolderCommand : Command
	{
		[Inject]
		public TallenorAssetControl assetControl { get; set; }

		[Inject]
		public string note { get; set; }

		public override void Execute()
		{
			// Reading ConfigHolder is what loads the config; a later read gets the holder already
			// built.
			TallenorAssetConfigHolder holder = assetControl.ConfigHolder;
			Debug.Log("TallenorAssetModule: asset config loaded" + (string.IsNullOrEmpty(note) ? string.Empty : " (" + note + ")"));
		}
	}
}
