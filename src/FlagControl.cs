/*
 * On start, loads the texture at the resource path given for the recorded country and sets it as
 * the main texture of this renderer's material instance.
 */
using ZenmeNia;
using UnityEngine;

public class FlagControl : MonoBehaviour
{
    private Material flagMaterial;

    private void Start()
    {
        flagMaterial = GetComponent<Renderer>().material;
        var t = CountryJsonData.Instance.GetRecordCountryIcon();

        var t2D = Resources.Load(t) as Texture2D;
        flagMaterial.SetTexture("_MainTex", t2D);
    }
}
