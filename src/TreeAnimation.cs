/*
 * Endlessly swings this object's local X rotation to -95 and back, with each sway lasting one
 * second and starting after a random delay of up to 0.8 s.
 */
using UnityEngine;

public class TreeAnimation : MonoBehaviour
{
    float curPercent;

    void Start()
    {
        LeanTween.rotateLocal(gameObject, new Vector3(-95, 0f, 0f), 1).setDelay(Random.Range(0f, .8f)).setLoopPingPong();
    }
}
