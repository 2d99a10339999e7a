using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A role's shadow. Once following is on it keeps under FollowTarget at a fixed height.
	/// </summary>
	public class TallenorRoleShadow : MonoBehaviour
	{
		public Transform FollowTarget;

		private bool m_Follow;
		private float m_FreezeY;

		public void EnableFollowFreezeY(float y)
		{
			m_Follow = true;
			m_FreezeY = y;
		}

		private void LateUpdate()
		{
			if (!m_Follow || FollowTarget == null)
			{
				return;
			}
			Vector3 position = FollowTarget.position;
			transform.position = new Vector3(position.x, m_FreezeY, position.z);
		}
	}
}
