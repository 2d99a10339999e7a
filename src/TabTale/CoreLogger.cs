using UnityEngine;

namespace TabTale
{
	/// <summary>Tagged log lines for views.</summary>
	public class CoreLogger
	{
		public void Log(string tag, string message)
		{
			Debug.Log("[" + tag + "] " + message);
		}
	}
}
