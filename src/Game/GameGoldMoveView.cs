using System.Collections;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One gold coin. A dropped coin falls for a moment (to the left when isLeft) and then flies
    /// to the score bar; FlyToTarget starts the flight at once. On arrival its value is added to
    /// the bar and the coin is removed.
    /// </summary>
    public class GameGoldMoveView : MonoBehaviour
    {
        private const float DropTime = 0.6f;
        private const float DropDistance = 60f;
        private const float FlyTime = 0.5f;

        public bool isLeft;
        public int value;

        private bool m_IsFlying;

        private void Start()
        {
            StartCoroutine(Drop());
        }

        private IEnumerator Drop()
        {
            float tTime = 0f;
            Vector3 tFrom = transform.position;
            Vector3 tTo = tFrom + new Vector3(isLeft ? -DropDistance : DropDistance, -DropDistance, 0f);
            while (tTime < DropTime && !m_IsFlying)
            {
                tTime += Time.deltaTime;
                transform.position = Vector3.Lerp(tFrom, tTo, tTime / DropTime);
                yield return null;
            }
            FlyToTarget();
        }

        public void FlyToTarget()
        {
            if (m_IsFlying)
            {
                return;
            }
            m_IsFlying = true;
            StartCoroutine(Fly());
        }

        private IEnumerator Fly()
        {
            GoldScoreBarView tBar = FindObjectOfType<GoldScoreBarView>();
            if (tBar != null)
            {
                Vector3 tFrom = transform.position;
                float tTime = 0f;
                while (tTime < FlyTime)
                {
                    tTime += Time.deltaTime;
                    transform.position = Vector3.Lerp(tFrom, tBar.transform.position, tTime / FlyTime);
                    yield return null;
                }
                tBar.AddScore(value);
            }
            Destroy(transform.parent != null ? transform.parent.gameObject : gameObject);
        }
    }
}
