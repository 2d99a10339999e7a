/*
 * Animates a UI Image as a hand hint. In each round it flips through m_Sprites, tweens the hand to
 * m_ToPos with LeanTween, hides it and snaps it back, doing this three times. It then pauses five
 * seconds and repeats. StartGesture replaces any running loop, and stop ends it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MakeupGestureMove : MonoBehaviour {
    [SerializeField] private Sprite[] m_Sprites;
    [SerializeField] private float m_Time = 0.2f;
    public Vector3 m_ToPos;

    private Image m_Image;
    private Coroutine hand;
    private Vector3 oriPos;

    void Start ()
	{
	  m_Image = GetComponent<Image>();
	}
	
	void Update () {
	}

    IEnumerator PlayAnimation(bool _yield = false)
    {
        if (_yield)
        {
            yield return new WaitForSeconds(5f);
        }
        // Captured after the optional delay, so a position set during the wait becomes the point
        // the hand returns to.
        oriPos = transform.position;
        while (true)
        {

            // Per pass: all sprites at m_Time each, then 0.7 s and 0.2 s. With four sprites at 0.2
            // s, a pass is 1.7 s and a round is 5.1 s plus the 5 s pause.
            for (int j = 3; j > 0; j--)
            {
                m_Image.enabled = true;
                for (int i = 0; i < m_Sprites.Length; i++)
                {

                    m_Image.sprite = m_Sprites[i];
                    yield return new WaitForSeconds(m_Time);
                }

                LeanTween.move(gameObject, m_ToPos, 0.5f);

                // Longer than the 0.5 s tween, so the hand reaches m_ToPos before it is hidden.
                yield return new WaitForSeconds(0.7f);

                m_Image.enabled = false;
                transform.position = oriPos;

                yield return new WaitForSeconds(0.2f);

            }

            yield return new WaitForSeconds(5f);

        }
    }

    public void StartGesture(bool _yield = false)
    {
        // When a loop is replaced mid-tween, the hand is put back at oriPos first. Otherwise the
        // new loop would record a point partway along the tween as its origin.
        if (hand != null)
        {
            StopCoroutine(hand);
            if (LeanTween.isTweening(gameObject))
            {
                LeanTween.cancel(gameObject);
                transform.position = oriPos;
            }
        }
        hand = StartCoroutine(PlayAnimation(_yield));
    }

    public void stop()
    {
        transform.position = oriPos;
        m_Image.enabled = false;
        StopCoroutine(hand);
        LeanTween.cancel(gameObject);

    }
}
