using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Saved play record: how many sessions the player has started (this one included), minutes
	/// played since install, and whether the first-time flow is over. Created once per run, which
	/// counts the session. The running session's minutes are saved with each change and when the
	/// game ends (TallenorStartModule).
	/// </summary>
	public class TallenorGlobalRecordModel : StateModel<TallenorGlobalRecordData>
	{
		private float m_CountedUntil;

		public TallenorGlobalRecordModel()
		{
			m_CountedUntil = Time.realtimeSinceStartup;
			_data.sessionNumber++;
			Save();
		}

		public int SessionNumber
		{
			get { return _data.sessionNumber; }
			set
			{
				_data.sessionNumber = value;
				SaveRecord();
			}
		}

		public float GameDuration
		{
			get { return (float)_data.gameDuration + (Time.realtimeSinceStartup - m_CountedUntil) / 60f; }
			set
			{
				_data.gameDuration = value;
				m_CountedUntil = Time.realtimeSinceStartup;
				Save();
			}
		}

		public bool FirstTimeFlowOver
		{
			get { return _data.firstTimeFlowOver; }
			set
			{
				_data.firstTimeFlowOver = value;
				SaveRecord();
			}
		}

		/// <summary>Saves with the minutes played so far.</summary>
		private void SaveRecord()
		{
			GameDuration = GameDuration;
		}
	}
}
