/*
 * Steps an Image through m_Sprites every timeDuration seconds from StartFarme, playing a sound per
 * frame, and loops forever while enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;

public class AvatarAnim:MonoBehaviour {
	public Sprite[] 	m_Sprites;
	[SerializeField]int    StartFarme;
	public  float       timeDuration = 0.1f;

	void OnEnable() 
	{
		StartCoroutine(play());
	}

	IEnumerator play() 
	{
		for(int i = StartFarme ;i<m_Sprites.Length;)
		{
			{
				transform.GetComponent<Image>().sprite = m_Sprites[i];
				TallenorAudio.PlaySound("sound_effect/machinery", false);
				i++;
			}
				
			yield return new WaitForSeconds(timeDuration);
			if (i >= m_Sprites.Length) 
			{
				// Later passes restart at frame 0, not StartFarme.
				i = 0;
			}
		}
	}
}
