using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Game-wide state shared by the scenes.
	/// </summary>
	public class TallenorGlobalData
	{
		/// <summary>
		/// Set once the first scene has started play in this run.
		/// </summary>
		public static bool m_GamePlayIsStarted;

		private TallenorSceneID m_CurSceneID;

		/// <summary>
		/// The scene in force; the main controller sets it on entering a scene.
		/// </summary>
		public TallenorSceneID CurSceneID
		{
			get { return m_CurSceneID; }
			set
			{
				if (value != m_CurSceneID)
				{
					FrontSceneID = m_CurSceneID;
					m_CurSceneID = value;
				}
			}
		}

		/// <summary>
		/// The scene before the one in force.
		/// </summary>
		public TallenorSceneID FrontSceneID { get; private set; }

		/// <summary>
		/// Ends the items released by rewarded videos; subclasses clear their own models.
		/// </summary>
		public virtual void ClearRvRelease()
		{
		}
	}
}
