// Stands in for the typewriter text effect (letters of a Text appearing one by one): the text is left
// fully shown, which is where the effect ends.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public void Init()
    {
    }

    public void StartEffect()
    {
    }
}
