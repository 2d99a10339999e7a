/*
 * Plays the syringe effect. Play moves the object to a fixed canvas point. The coroutine bobs
 * mainObject up 35 and back, then over 2 s pushes the plunger down while the liquid fill drops
 * from 0.8 to 0.28. When the plunger stops, the icon switches to an empty syringe.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections;

public class InjectorAnim : MonoBehaviour,IDragItemAnim
{
    [SerializeField]
    private Image injectorPusher;

	[SerializeField]
	private Image injecterliquid;
    [SerializeField]
    private float pusherTargetPos;

    [SerializeField]
    private Image InjectorIcon;

    [SerializeField]
    private GameObject mainObject;

    public void Play()
    {
        Canvas parentCanvas = GetComponentInParent<Canvas>();
        // The canvas-local point (105, 2) goes to world space and then into this object's parent
        // space, so the spot holds whatever the parent's transform is.
        Vector3 pos = parentCanvas.transform.TransformPoint(new Vector3(105f,2f, 0));
        pos = transform.parent.InverseTransformPoint(pos);
        transform.localPosition = pos;
        StartCoroutine(injecterAnim());
    }

    IEnumerator injecterAnim()
    {
        LeanTween.moveLocalY(mainObject, 35f, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocalY(mainObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        
        TallenorAudio.PlaySound("sfx/hospital_02_syringe", false);
        LeanTween.moveLocalY(injectorPusher.gameObject, -4.2f,2).setOnComplete(
            ()=> 
            { 
                TallenorSprite.SetSprite(InjectorIcon, "syringe_none",true);
            }
        );
        LeanTween.value(gameObject, (float height) => 
        { 
            injecterliquid.fillAmount = height;
        },0.8f,0.28f,2f);
    }
}
