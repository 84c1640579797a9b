/*
 * Destroys its game object destroyTimer seconds after Start.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {
    public float destroyTimer;

	void Start () {
        Invoke("DestroyObject", destroyTimer);
	}
	
	void DestroyObject() {
        Destroy(this.gameObject);
    }
}
