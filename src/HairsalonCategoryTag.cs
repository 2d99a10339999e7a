/*
 * Marks a GameObject with the salon category it belongs to.
 */
using UnityEngine;

public class HairsalonCategoryTag : MonoBehaviour {
    public HairsalonCategory category;
}
