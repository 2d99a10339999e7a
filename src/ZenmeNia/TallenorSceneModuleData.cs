using System;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// What entering a scene means: the engine scene to load and the scene module type to set up (null: none).
	/// </summary>
	public class TallenorSceneModuleData
	{
		public readonly TallenorSceneID sceneId;
		public readonly string sceneName;
		public readonly Type moduleType;

		/// <param name="userData">Not used by any scene (always null).</param>
		public TallenorSceneModuleData(TallenorSceneID sceneId, string sceneName, Type moduleType, object userData)
		{
			this.sceneId = sceneId;
			this.sceneName = sceneName;
			this.moduleType = moduleType;
		}
	}
}
