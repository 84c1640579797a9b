/*
 * A laser projectile. On contact it kills any player other than its shooter, spawning two particle
 * bursts tinted with the victim's color. It then shakes the camera and destroys itself. Hitting a
 * wall also destroys it.
 */
using UnityEngine;

public class LaserController : MonoBehaviour {
    public int playerNum;

    void Start() {

    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Player") {
            // PlayerController.Shoot sets playerNum, so a laser passes through its own shooter
            // without being destroyed.
            if (coll.GetComponent<PlayerController>().GetPlayerNum() != playerNum) {
                GameObject deathFX = Instantiate(Resources.Load("Prefabs/DeathParticles"), coll.transform.position, Quaternion.identity) as GameObject;
                deathFX.GetComponent<ParticleSystem>().startColor = coll.GetComponent<PlayerController>().GetPlayerColor();
                deathFX = Instantiate(Resources.Load("Prefabs/DeathParticles1"), coll.transform.position, Quaternion.identity) as GameObject;
                deathFX.GetComponent<ParticleSystem>().startColor = coll.GetComponent<PlayerController>().GetPlayerColor();
                coll.gameObject.GetComponent<PlayerController>().Die();
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                camera.GetComponent<ScreenShake>().StartShake(0.3f, 0.3f);
                Destroy(this.gameObject);
            }
        }
        if (coll.tag == "Wall") {
            Destroy(this.gameObject);
        }
    }
}
