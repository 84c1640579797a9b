/*
 * Keeps the music continuous across scenes. The static musicTime records the playback position
 * every frame. A new instance resumes from there, unless its level is 1.
 */
using UnityEngine;

public class InfiniteMusic : MonoBehaviour {
    private AudioSource audio;
    public int level;
    private static float musicTime;

	void Start () {
        audio = GetComponent<AudioSource>();
        if (level != 1) {
            audio.time = musicTime;
        } else {
            audio.time = 0;
        }
        audio.Play();
	}
	
	void Update () {
        musicTime = audio.time;
	}
}
