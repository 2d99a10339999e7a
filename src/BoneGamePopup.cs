using UnityEngine;

/// <summary>
/// The bubble that points out the fracture found on the x-ray; it pops up in place.
/// </summary>
public class BoneGamePopup : MonoBehaviour
{
    public void ShowPopup()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
    }
}
