using UnityEngine;

namespace Game
{
    /// <summary>
    /// Sits on an animated camera rig: while following, the target transform (the real camera)
    /// takes this object's position and rotation every frame, so the rig's animation moves it.
    /// </summary>
    public class CommonTransFollow : MonoBehaviour
    {
        private Transform m_FollowTrans;
        private bool m_IsFollowing;

        public void SetFollowTrans(Transform pTrans)
        {
            m_FollowTrans = pTrans;
        }

        public void StartFollow()
        {
            m_IsFollowing = true;
        }

        public void StopFollow()
        {
            m_IsFollowing = false;
        }

        private void LateUpdate()
        {
            if (!m_IsFollowing || m_FollowTrans == null)
            {
                return;
            }
            m_FollowTrans.position = transform.position;
            m_FollowTrans.rotation = transform.rotation;
        }
    }
}
