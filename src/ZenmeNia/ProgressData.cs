using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Star progress of the session: the star count the map bar starts from (-1 until the map takes it).
	/// Scenes tell when they earn a star and the contest when it starts the count again; nothing reads
	/// which scenes earned one, so they are not kept.
	/// </summary>
	public class ProgressData
	{
		public int originStar = -1;

		public void AddSceneFinishStar(TallenorSceneID sceneID)
		{
		}

		public void CleanSceneFinishStar()
		{
		}
	}
}
