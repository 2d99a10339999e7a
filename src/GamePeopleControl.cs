/*
 * Plays the attached Animation after a delay each time the object is enabled; an m_Time of -1 is
 * replaced once by a random 0 to 1 s delay, then kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GamePeopleControl : MonoBehaviour
{
    [SerializeField] float m_Time = -1;
    void OnEnable ()
    {
        if (m_Time == -1)
        {
            m_Time = Random.Range (0f, 1f);
        }

        StartCoroutine (ShowAnimation ());

    }

    IEnumerator ShowAnimation ()
	{
		yield return new WaitForSeconds (m_Time);
		GetComponent<Animation>().Play();
	}
}
