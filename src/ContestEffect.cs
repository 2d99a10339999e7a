using UnityEngine;

/// <summary>
/// Base of the contest stage effects. An effect that follows the character (flowCharacter) gets
/// the character as Flower; each transform in flowerObject then tracks the bone of the same name.
/// </summary>
public class ContestEffect : MonoBehaviour
{
    public bool flowCharacter;

    public Transform[] flowerObject = new Transform[0];

    private Transform m_Flower;
    private Transform[] m_Bones;

    public Transform Flower
    {
        set
        {
            m_Flower = value;
            m_Bones = null;
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void LateUpdate()
    {
        if (m_Flower == null)
        {
            return;
        }
        if (m_Bones == null)
        {
            m_Bones = new Transform[flowerObject.Length];
            for (int i = 0; i < flowerObject.Length; i++)
            {
                m_Bones[i] = FindBone(m_Flower, flowerObject[i].name);
            }
        }
        for (int i = 0; i < flowerObject.Length; i++)
        {
            if (m_Bones[i] != null)
            {
                flowerObject[i].position = m_Bones[i].position;
            }
        }
    }

    private static Transform FindBone(Transform root, string boneName)
    {
        if (root.name == boneName)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            var found = FindBone(root.GetChild(i), boneName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
