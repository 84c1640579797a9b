/*
 * After StartFading, each frame lowers the sprite's grey level, taken from its red channel, by
 * deltaTime. From white this takes about one second to reach black. If bDestroy is set, the object
 * is then destroyed.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour {
	public float time = 1f;
	public bool bDestroy;
	bool fading;
	
	void Start () {
	
	}
	
	void Update () {
		if (fading) {
			float colorLevel = GetComponent<SpriteRenderer>().color.r - (Time.deltaTime);
			
			if (colorLevel <= 0) {
				colorLevel = 0;
				fading = false;
				if (bDestroy) {
					Destroy(this.gameObject);
				}
			}
			
			GetComponent<SpriteRenderer>().color = new Color(colorLevel, colorLevel, colorLevel);
		}
	}
	
	public void StartFading () {
		fading = true;
	}
}
