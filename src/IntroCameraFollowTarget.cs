/*
 * Moves this object toward a point offset from a character, taking one smoothing step for each
 * Play call.
 */
using UnityEngine;

public class IntroCameraFollowTarget : MonoBehaviour {

    [HideInInspector]
    public Transform character;
    Camera mainCamera;
    public float smoothTime = 0.01f;
    private Vector3 cameraVelocity = Vector3.zero;

    public Vector3 offset = new Vector3(0, 0.8f, -5.0f);

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    public void Play()
    {
        // SmoothDamp keeps its speed in cameraVelocity between calls, so Play needs calling every
        // frame; with the character at (1, 0, 0) the target is (1, 0.8, -5).
        transform.position = Vector3.SmoothDamp(transform.position, character.position + offset, ref cameraVelocity, smoothTime);
    }
	
}
