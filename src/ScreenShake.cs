/*
 * Shakes the camera briefly by moving it to a random offset around its rest position every frame,
 * then puts it back.
 */
using UnityEngine;
using System.Collections;

public class ScreenShake : MonoBehaviour {

    // Transform of camera
    public Transform camTransform;

    // How long camera will shake
    [Tooltip("The amount of time that shakes will last")]
    public float shakeDuration = 0.15f;

    // Size of camera shake
    public float shakeAmount = 0.2f;
    private float shakeDurationRemaining;

    // Camera rest position
    private Vector3 originalPos;
    void Awake() {
        // Check for camera
        if (camTransform == null) {
            camTransform = Camera.main.GetComponent<Transform>();
        }
    }
    void Start() {
        // Record camera
        originalPos = camTransform.localPosition;
    }

    //friendly version
    public void StartShake() {
        StartCoroutine(Shake());
    }

    
    IEnumerator Shake() {

        // Each shake resets duration and size to 0.15 s and 0.2. This replaces inspector values
        // and the zeros StateManager assigns.
        shakeDuration = 0.15f;
        shakeAmount = 0.2f;

        shakeDurationRemaining = shakeDuration;

        while (shakeDurationRemaining > 0) {

                // insideUnitCircle returns a point within radius 1, so each frame the camera sits
                // at most shakeAmount away from originalPos.
                camTransform.position = originalPos + (Vector3)Random.insideUnitCircle * shakeAmount;

                shakeDurationRemaining -= Time.deltaTime;

                yield return null;
          
        }
        shakeDurationRemaining = 0f;
        camTransform.position = originalPos;
    }
}
