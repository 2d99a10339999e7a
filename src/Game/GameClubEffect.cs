/*
 * Makes a mesh blink by fading its material alpha from full to almost zero and back, over and
 * over, for as long as the object lives. Start caches the renderer and launches an endless
 * coroutine, and OnDestroy clears the renderer and stops that coroutine.
 */
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameClubEffect : MonoBehaviour
    {
        private MeshRenderer m_Renderer;

        /// <summary>
        /// Seconds for each half of the cycle; one full fade out and in takes twice this.
        /// </summary>
        [SerializeField]
        private float m_Time = 1.0f;

        private Coroutine m_Coroutinue;

        private void Start()
        {
            m_Renderer = gameObject.GetComponent<MeshRenderer>();
            m_Coroutinue = StartCoroutine(ShowEffect());
        }

        IEnumerator ShowEffect()
        {
            while(true)
            {
                // The tween runs from 255 to 1 and is divided by 255, so alpha goes from 1.0 down
                // to about 0.004 and never reaches zero. Writing to Renderer.material gives this
                // renderer its own material instance.
                LeanTween.value(255f, 1f, m_Time).setOnUpdate((float value) =>
                {
                    if (m_Renderer != null)
                    {
                        m_Renderer.material.color = new Color(1, 1, 1, value / 255f);
                    }
                });
                // Waiting the tween's own duration makes each fade finish before the reverse tween
                // starts.
                yield return new WaitForSeconds(m_Time);
                LeanTween.value(1f, 255f, m_Time).setOnUpdate((float value) =>
                {
                    if (m_Renderer != null)
                    {
                        m_Renderer.material.color = new Color(1, 1, 1, value / 255f);
                    }
                });
                yield return new WaitForSeconds(m_Time);
            }
        }

        private void Update()
        {
          
        }

        private void OnDestroy()
        {
            Debug.LogError("~~~~~~~~~~~~~~~~~~ OnDestroy");
            // Clearing the renderer lets tween callbacks that are still running skip their update
            // after destruction.
            m_Renderer = null;
            if (m_Coroutinue != null)
            {
                StopCoroutine(m_Coroutinue);
            }
        }
    }
}
