// Stands in for the DynamicBone component (spring physics on a character's hair and cloth bones):
// the scripts only switch it on and off (the inherited enabled), so it simulates nothing.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
}
