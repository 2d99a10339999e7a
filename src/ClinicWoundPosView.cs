/*
 * Until the named bone exists, searches the scene for it each frame. Once found, it reparents this
 * object under the bone with the set local position, rotation and unit scale.
 */
using UnityEngine;

public class ClinicWoundPosView : MonoBehaviour
{

    public string BoneName;
    public Vector3 pos;
    public Vector3 rotate;
    GameObject ObjParent;
    void Update()
    {
        if (ObjParent == null && GameObject.Find(BoneName) != null)
        {
            ObjParent = GameObject.Find(BoneName);
            transform.SetParent(ObjParent.transform);
            transform.localPosition = pos;
            transform.localEulerAngles = rotate;
            transform.localScale = Vector3.one;

        }
    }
}
