/*
 * Saved fields behind the play record model: session count, minutes played, first-time flow flag;
 * ToLogString prints the duration to one decimal.
 */
using TabTale;

namespace ZenmeNia
{
	public class TallenorGlobalRecordData : IStateData
	{
		public int sessionNumber;
		public double gameDuration;
		public bool firstTimeFlowOver;

		public string GetStateName()
		{
			return "TallenorGlobalRecord";
		}

		public string ToLogString()
		{
			return string.Format("[TallenorGlobalRecord session: {0} duration: {1:F1} flowOver: {2}]", sessionNumber, gameDuration, firstTimeFlowOver);
		}
	}
}
