/*
 * Plays a scripted intro slideshow on slots that pair imageList[i] with canvasGroups[i], loading
 * sprites from Resources by number. Awake hides the slots, talk bubbles and overlays, then loads
 * the first slide. The caller runs StartIntro as a coroutine, which chains InitImageTex to load a
 * slot and ShowImageEffect to zoom and fade it, followed by light animations, a white flash and
 * the end text. A faded slot is moved to the back with SetAsFirstSibling so the next slot loaded
 * shows on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroUiAnimControl : MonoBehaviour {
	public Image[] imageList;
	public CanvasGroup[] canvasGroups;
	public GameObject[] talkUis;

	int curTexIndex = 0;
	int curAnimIndex = 0;

	public Animation lightAnim1;
	public Animation lightAnim2;

    public CanvasGroup endTextCanvas;

    public CanvasGroup endWhiteCanvas;

    readonly string texName = "Intro_";
    public float texScale = 1.15f;
	// Use this for initialization
	void Awake () {

        endTextCanvas.alpha = 0;
        endWhiteCanvas.alpha = 0;

        for (int i=0;i<canvasGroups.Length;i++)
		{
			canvasGroups[i].alpha = 0;
		}

        for (int i = 0; i < talkUis.Length; i++)
        {
            talkUis[i].SetActive(false);
        }
		InitImageTex(0,1);

    }

    // Use this for initialization
    void Start () {
		
	}

    public IEnumerator StartIntro()
    {
		InitImageTex(0,1);
        talkUis[0].SetActive(true);
        // Parenting the talk bubble to its image makes it move, scale and reorder together with
        // that slide.
        talkUis[0].transform.SetParent(imageList[0].transform);
        // Each slide waits only 3.5 s, so the next slide is loaded while this one's 1 s fade and
        // the last second of its 4.5 s zoom are still running.
        yield return StartCoroutine(ShowImageEffect(0, 4.5f, 3.5f, 1));

		InitImageTex(1,2);
        LeanTween.moveLocalX(imageList[1].gameObject, -60f, 4.5f);
        yield return StartCoroutine(ShowImageEffect(1, 4.5f, 3.5f, 1));

        talkUis[0].SetActive(false);
		InitImageTex(2,3);
        talkUis[1].SetActive(true);
        talkUis[1].transform.SetParent(imageList[2].transform);
        yield return StartCoroutine(ShowImageEffect(2, 4.5f, 3.5f, 1));

		InitImageTex(0,4);
        talkUis[2].SetActive(true);
        talkUis[2].transform.SetParent(imageList[0].transform);
        yield return StartCoroutine(ShowImageEffect(0, 4.5f, 3.5f, 1));

        talkUis[1].SetActive(false);
        lightAnim1.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);

        talkUis[2].SetActive(false);
        lightAnim1.Play();
        // Waits until 0.33 s before the light clip ends, so the next images are already loaded as
        // it finishes.
        yield return new WaitForSeconds(lightAnim1.clip.length - 0.33f);
		
		InitImageTex(2,9);
		InitImageTex(0,10);
        LeanTween.scale(imageList[2].gameObject, Vector3.one * 1.3f, 3);
        LeanTween.scale(imageList[0].gameObject, Vector3.one * 1.3f, 3);


        yield return new WaitForSeconds(1.5f);

        lightAnim1.gameObject.SetActive(false);
        canvasGroups[2].alpha = 0;
        imageList[2].transform.SetAsFirstSibling();
        yield return new WaitForSeconds(1.5f);

        canvasGroups[0].alpha = 0;
        imageList[0].transform.SetAsFirstSibling();

        lightAnim2.gameObject.SetActive(true);
        lightAnim2.Play();
        yield return new WaitForSeconds(lightAnim2.clip.length);

		lightAnim2.gameObject.SetActive(false);
		InitImageTex(1,12);
        LeanTween.scale(imageList[1].gameObject, Vector3.one * 2, 3.5f);
        LeanTween.moveLocal(imageList[1].gameObject, new Vector3(35, 16, 0), 3.5f);

        yield return new WaitForSeconds(2);


        // The flash overlay is parented to slot 1 and fades in over 1.5 s; when that completes,
        // slot 1 is reset and sent to the back and the flash is hidden again.
        endWhiteCanvas.transform.SetParent(imageList[1].transform);
        LeanTween.value(imageList[1].gameObject, 0, 1, 1.5f).setOnUpdate((float f) =>
        {
            endWhiteCanvas.alpha = f;
        }).setOnComplete(() =>
        {
            imageList[1].transform.localScale = Vector3.one;
            imageList[1].transform.SetAsFirstSibling();
            endWhiteCanvas.alpha = 0;
        });

        yield return new WaitForSeconds(1.5f);
        canvasGroups[0].alpha = 1;
        imageList[0].transform.localScale = Vector3.one;
        // Slot 0 comes back tinted black as the backdrop for the end text.
        imageList[0].color = Color.black;
        yield return new WaitForSeconds(1f);

        endTextCanvas.transform.SetParent(imageList[0].transform);
        
        LeanTween.value(imageList[1].gameObject, 0, 1, 1.5f).setOnUpdate((float f)=> {
            endTextCanvas.alpha = f;
        });

        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Returns after pWaitTime, not after the fade; the fade from 1 to 0 over pScaleTime runs on by
    /// itself, then resets the slot's scale and sends it behind the others.
    /// </summary>
    IEnumerator ShowImageEffect(int pUiIndex, float pAnimTime, float pWaitTime, float pScaleTime)
    {
        LeanTween.scale(imageList[pUiIndex].gameObject, Vector3.one * texScale, pAnimTime);
        yield return new WaitForSeconds(pWaitTime);

        LeanTween.value(imageList[pUiIndex].gameObject, 1, 0, pScaleTime).setOnUpdate((float f) =>
        {
            canvasGroups[pUiIndex].alpha = f;
        }).setOnComplete(() =>
        {
            imageList[pUiIndex].transform.localScale = Vector3.one;
            imageList[pUiIndex].transform.SetAsFirstSibling();
        });
    }

	void InitImageTex(int pUiIndex,int pIndex)
	{
		imageList[pUiIndex].transform.localPosition = Vector3.zero;
		imageList[pUiIndex].transform.localScale = Vector3.one;
		// If no sprite exists for this number, the slot keeps its old sprite and alpha, though its
		// position and scale are still reset.
		Sprite tSprite = Resources.Load<Sprite>(texName + pIndex.ToString());
        if(tSprite != null)
        { 
		    imageList[pUiIndex].sprite = tSprite;
            canvasGroups[pUiIndex].alpha = 1;
            Resources.UnloadUnusedAssets();
        }
	}
}
