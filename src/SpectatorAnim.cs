/*
 * Each time the object is enabled, it waits `m_DelayTime` seconds and then plays every `Animation`
 * found on it and its children.
 */
using System.Collections;
using UnityEngine;

public class SpectatorAnim : MonoBehaviour
{
    public float m_DelayTime;
    void OnEnable()
    {
        StartCoroutine(DelayPlayAnim());
    }
    IEnumerator DelayPlayAnim()
    {
        yield return new WaitForSeconds(m_DelayTime);
        Animation[] anims = GetComponentsInChildren<Animation>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].Play();
        }
    }
}
