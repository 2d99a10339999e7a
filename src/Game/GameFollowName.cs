/*
 * Keeps this object at a target transform's world position plus m_OffsetPos, re-placed on init and
 * in every LateUpdate; the Transform overload also writes a name into the first Text found on the
 * object or its children, hidden ones included.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// A label (name, emoji anchor, win/lose badge) that keeps itself at a character's position
    /// plus m_OffsetPos every frame.
    /// </summary>
    public class GameFollowName : MonoBehaviour
    {
        public Vector3 m_OffsetPos = Vector3.zero;

        private Transform m_FollowParent;

        public void InitFollowParent(TallenorRoleEntity pRole)
        {
            m_FollowParent = pRole.transform;
            // Placed at once so the label does not show at its old position for a frame.
            UpdatePosition();
        }

        public void InitFollowParent(Transform pParent, string pName)
        {
            m_FollowParent = pParent;
            Text tNameText = GetComponentInChildren<Text>(true);
            if (tNameText != null)
            {
                tNameText.text = pName;
            }
            UpdatePosition();
        }

        private void LateUpdate()
        {
            // LateUpdate runs after the character's own movement in Update, so the label uses this
            // frame's position.
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            if (m_FollowParent != null)
            {
                transform.position = m_FollowParent.position + m_OffsetPos;
            }
        }
    }
}
