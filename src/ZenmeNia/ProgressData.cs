using System.Collections.Generic;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Star progress of the session: the star count the map bar starts from (-1 until the map
	/// takes it), and the scenes that earned a star since the last contest.
	/// </summary>
	public class ProgressData
	{
		public int originStar = -1;

		private readonly List<TallenorSceneID> m_SceneFinishStars = new List<TallenorSceneID>();

		public void AddSceneFinishStar(TallenorSceneID sceneID)
		{
			m_SceneFinishStars.Add(sceneID);
		}

		public void CleanSceneFinishStar()
		{
			m_SceneFinishStars.Clear();
		}
	}
}
