using UnityEngine;

/// <summary>
/// Empty behaviour with no fields; anything that looks this type up finds only the component
/// itself.
/// </summary>
public class GymAnimationData : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
