/*
 * While its `Animation` plays, the main camera is driven by copying the world pose of this
 * object's first child every frame.
 */
using UnityEngine;
using Game;

public class SpecialCameraAnim : GameCameraAniControl
{
    private Transform m_MoveTaret;
    override protected void Play()
    {
        // The first child is the animated target whose pose the camera copies.
        m_MoveTaret = transform.GetChild(0);
        ani = GetComponent<Animation>();
        ani.Play();
    }

    /// <summary>
    /// Copying in `LateUpdate` picks up the pose after the animation has updated it for this frame;
    /// when the animation stops, the camera keeps its last pose.
    /// </summary>
    override protected void LateUpdate()
    {
        if (mainCamera == null)
        {
            return;
        }
        if (ani.isPlaying)
        {
            mainCamera.transform.position = m_MoveTaret.position;
            mainCamera.transform.eulerAngles = m_MoveTaret.eulerAngles;
        }
  
    }
}
