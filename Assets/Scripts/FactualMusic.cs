/*
 * Plays factMusic in a loop from a single kept instance, and later copies destroy themselves. With
 * allowNextLevelFade the object survives scene loads. The first OnLevelWasLoaded only marks
 * played, and later ones start a fade that destroys the object at zero volume.
 */
using UnityEngine;
using System.Collections;

public class FactualMusic : MonoBehaviour {
	
	float interval;
	public float Vol = 0.8f;
    public float fadeTime = 1;
	public float stepTime = 0.05f;
	bool played;
	public AudioClip factMusic;
	public bool allowNextLevelFade = true;
	
  	public static FactualMusic Instance;

  	void Start(){

		if(Instance !=null){
    		Destroy(gameObject);
    		return;
		}
		else{
			Instance = this;
		}

    	audio.clip = factMusic;
    	audio.loop = true;
		audio.volume = Vol;
        // Per-step drop: 0.8 / (1 / 0.05) = 0.04, which reaches zero in 20 steps, about one
        // second.
        interval = Vol / (fadeTime / stepTime);
    	audio.Play();
		
		if(allowNextLevelFade == true)
		{
        	DontDestroyOnLoad(gameObject);
		}
	}
	
	void OnLevelWasLoaded() {
		if(played) 
		{
			StartCoroutine("FadeOut");
		}
		played = true;
	}

	IEnumerator FadeOut() {
		while (true) {
			if (audio.volume > 0) {
				audio.volume -= interval;
			}
			if (audio.volume <= 0) 
			{
				Destroy (gameObject);
			}
			yield return new WaitForSeconds(stepTime);
		}
	}
}
