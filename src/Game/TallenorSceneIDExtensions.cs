namespace Game
{
	public static class TallenorSceneIDExtensions
	{
		/// <summary>The scene's name as analytics events carry it.</summary>
		public static string GetFlurrySceneName(this TallenorSceneID sceneId)
		{
			return sceneId.ToString();
		}
	}
}
