/*
 * Runs the splash logo from Start using Invoke: the logo fades in at 0.5 s and fades out at 3 s,
 * and MainMenu loads at 4.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashLogoController : MonoBehaviour {
	float timeBeforeFadeIn = .5f;
	float timeBeforeFadeOut = 3f;
	float timeBeforeScreenChange = 4.5f;
	
	void Start () {
		Invoke("FadeInLogo", timeBeforeFadeIn);
		Invoke("FadeOutLogo", timeBeforeFadeOut);
		Invoke("SwitchScreen", timeBeforeScreenChange);
	}
	
	void FadeInLogo () {
		GetComponent<FadeIn>().StartFading();
	}
	
	void FadeOutLogo () {
		GetComponent<FadeOut>().StartFading ();
	}
	
	void SwitchScreen () {
		Application.LoadLevel ("MainMenu");
	}
}
