/*
 * Plays the camera clips on a rig object and copies the rig's pose onto the static mainCamera each
 * frame. CreateCameraAnim destroys any previous rig, so only one exists at a time, then
 * instantiates the prefab and calls Play. Play takes child 0 as the position source, plus child 1
 * as the look target when needLookAt is set, starts the first clip and queues the rest. LateUpdate
 * starts each queued clip after the previous one stops. mainCamera must be assigned elsewhere;
 * while it is null, LateUpdate does nothing.
 */
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{

    public class GameCameraAniControl : MonoBehaviour
    {
        /// <summary>
        /// Static because CreateCameraAnim sets it before the instance exists, and Play then reads
        /// it for the rig just created.
        /// </summary>
        static private bool m_NeedLookAt = false;

        private Transform m_MoveTrans;
        private Transform m_LookTrans;
        protected Animation ani;
        private int aniClips;
        private int curClipIndex = 1;

        /// <summary>
        /// Length of the component's default clip only, not the total of the queued clips.
        /// </summary>
        public float Length
        {
            get
            {
                return GetComponent<Animation>().clip.length;
            }
        }
        public static Camera mainCamera;
        List<string> clipNames = new List<string>();

        protected virtual void Play()
        {
            if (m_NeedLookAt)
            {
                m_MoveTrans = transform.GetChild(0);
                m_LookTrans = transform.GetChild(1);
            }
            else
            {
                m_MoveTrans = transform.GetChild(0);
            }

            ani = GetComponent<Animation>();
            aniClips = ani.GetClipCount();
            // Enumerating the Animation yields one state per clip, and this order becomes the play
            // order.
            foreach (AnimationState state in ani)
            {
                clipNames.Add(state.name);
            }
            if (clipNames.Count > 0)
            {
                ani.Play(clipNames[0]);
                clipNames.RemoveAt(0);
            }

        }

        /// <summary>
        /// False before Play has run, because ani is still unset.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (ani == null)
                    return false;
                return ani.isPlaying;
            }
        }

        private static GameCameraAniControl cameraControl;
        public static GameCameraAniControl CreateCameraAnim(string path, Transform parent, bool needLookAt = false)
        {
            if (cameraControl != null)
            {
                Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
            m_NeedLookAt = needLookAt;
            cameraControl = TallenorLoad.Instantiate<GameCameraAniControl>(path, parent, TallenorLoad.TransStayOption.Local);
            cameraControl.Play();
            return cameraControl;
        }
        public static void ClearCameraAnim()
        {
            if (cameraControl != null)
            {
                Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
        }
        int i;
        /// <summary>
        /// Runs after animation evaluation, so the camera follows the rig's pose for the current
        /// frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (mainCamera == null)
                return;
            if (ani.isPlaying)
            {
                if (m_NeedLookAt)
                {
                    mainCamera.transform.position = m_MoveTrans.position;
                    mainCamera.transform.LookAt(m_LookTrans.position);
                }
                else
                {
                    mainCamera.transform.position = m_MoveTrans.position;
                    mainCamera.transform.eulerAngles = m_MoveTrans.eulerAngles;
                }
            }
            else
            {
                // When a clip ends, the next queued clip starts and the camera is placed in the
                // same frame, so no frame is left without a pose update.
                if (clipNames.Count > 0)
                {
                    ani.Play(clipNames[0]);
                    clipNames.RemoveAt(0);
                    if (m_NeedLookAt)
                    {
                        mainCamera.transform.position = m_MoveTrans.position;
                        mainCamera.transform.LookAt(m_LookTrans.position);
                    }
                    else
                    {
                        mainCamera.transform.position = m_MoveTrans.position;
                        mainCamera.transform.eulerAngles = m_MoveTrans.eulerAngles;
                    }

                }

            }
        }

    }
}
