/*
 * Plays one clip a single time at a random pitch on this object's AudioSource, keeps the object
 * across scene loads, and destroys it once the clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class AudioOneShot : MonoBehaviour {
	
	public AudioClip clip;
	public float pitch;
	public float randPitchRange;
	
	
	public void PlayIt( AudioClip oneShotClip, float volume, float randPitch = 0.4f) {
		
		DontDestroyOnLoad(gameObject);
		
		clip = oneShotClip;
		randPitchRange = Random.Range(-randPitch, randPitch);
		// With r within ±0.4, pitch = 1 + r² + 0.5r: r = 0.4 gives 1.36 and r = -0.4 gives 0.96.
		pitch = 1 + Mathf.Pow(randPitchRange,2) + (0.5f*randPitchRange);
		audio.pitch = pitch;
		audio.clip = clip;
		audio.volume = volume;
		audio.Play();
		StartCoroutine("DestroyThis");
	}
	
	
	IEnumerator DestroyThis() {
		
		yield return new WaitForSeconds(clip.length);
		
		Destroy(gameObject);
		
	}
}
