/*
 * Shakes the camera. StartShake sets a duration and radius. Each frame the object then jumps to a
 * random point within that radius of the world origin, keeping initialPosition's z. When the time
 * runs out, it returns to initialPosition.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {
    public Vector3 initialPosition;

    private float shakeTime;
    private float shakeIntensity;

    void Update() {
        // A shakeTime of exactly -100 shakes without ever counting down.
        if (shakeTime == -100) {
            Vector3 randomPosition = Random.insideUnitSphere * shakeIntensity;
            randomPosition.z = initialPosition.z;
            transform.position = randomPosition;
        } else if (shakeTime > 0) {
            Vector3 randomPosition = Random.insideUnitSphere * shakeIntensity;
            randomPosition.z = initialPosition.z;
            transform.position = randomPosition;
            shakeTime -= Time.deltaTime;
        } else {
            transform.position = initialPosition;
        }
    }

    public void StartShake(float timer, float intensity) {
        shakeTime = timer;
        shakeIntensity = intensity;
    }
}
