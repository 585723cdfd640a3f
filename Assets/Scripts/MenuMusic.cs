/*
 * Plays looping menu music on a single object that survives scene loads. When any scene other than
 * Level_Select or Main_Menu loads, the music fades out and the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MenuMusic : MonoBehaviour {
    public AudioClip menuMusic;
    public static MenuMusic Instance;
    public float Vol = 0.8f;
    private float interval;
	public float fadeTime = 1f;
	public float stepTime = .05f;
    public bool allowNextLevelFade = true;

    void Start() {
        // A copy in a menu scene that loads again destroys itself, so the music already playing
        // carries on without restarting.
        if (Instance != null) {
            Destroy(gameObject);
            return;
        } else {
            Instance = this;
        }
		audio.clip = menuMusic;
		audio.loop = true;
		audio.volume = Vol;
        // Volume drop per step: the defaults give 0.8/(1/0.05) = 0.04, so the fade lasts about
        // fadeTime seconds.
        interval = Vol / (fadeTime / stepTime);
		audio.Play();
		if (allowNextLevelFade) {
			// Without this the object is destroyed with its scene, and the fade in
			// OnLevelWasLoaded never runs.
			DontDestroyOnLoad(gameObject);
		}
    }

	void OnLevelWasLoaded () {
		if (Application.loadedLevelName != "Level_Select" && Application.loadedLevelName != "Main_Menu") {
			StartCoroutine("FadeOut");
		}
	}

	private IEnumerator FadeOut () {
		while (true) {
			if (audio.volume > 0) {
				audio.volume -= interval;
			}
			if (audio.volume <= 0) {
				// Destroying the object ends the loop. Unity's null check then treats Instance as
				// null, so a later menu scene's copy takes over.
				Destroy (gameObject);
			}
			yield return new WaitForSeconds (stepTime);
		}
	}
}
