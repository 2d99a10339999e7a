using UnityEngine;

/// <summary>The frames-per-second display of the start object; nothing shows or reads a count here.</summary>
public class TallenorHudFPS : MonoBehaviour
{
}
