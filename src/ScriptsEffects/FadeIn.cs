/*
 * Sets the sprite to black at start. After StartFading, each frame raises all channels by
 * deltaTime/time until they reach white. For example, time 2 takes two seconds.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
	public float time;
	bool fading;
	
	void Start () {
		GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
	}

	void Update () {
		if (fading) {
			float colorLevel = GetComponent<SpriteRenderer>().color.r + (Time.deltaTime / time);
			
			if (colorLevel >= 1) {
				colorLevel = 1;
				fading = false;
			}
			
			GetComponent<SpriteRenderer>().color = new Color(colorLevel, colorLevel, colorLevel);
		}
	}
	
	public void StartFading () {
		fading = true;
	}
}
