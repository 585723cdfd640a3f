/*
 * Plays random wind and grump clips at random intervals through two independent coroutines. Each
 * coroutine waits a random time between its minimum and maximum, then plays one random clip from
 * its array on this object's AudioSource. Each loop ends at its next wake-up after GameManager
 * reports HaveWon, so no further sound plays once the level is won.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeriodicLevelSounds : MonoBehaviour {

	public AudioClip[]	wind;
	public float		minWindTime;
	public float		maxWindTime;
	public AudioClip[]	grumpy;
	public float		minGrumpTime;
	public float		maxGrumpTime;
	
	
	void Start () {
		StartCoroutine("PlayWind");
		StartCoroutine("PlayGrump");
	}
	
	// Randomly play wind and grump sounds
	private IEnumerator PlayWind() {
		while(true) {
			yield return new WaitForSeconds(Random.Range(minWindTime, maxWindTime));		
			if(GameManager.Instance.HaveWon) {
				StopCoroutine("PlayWind");
				break;
			}
			// With int arguments Random.Range excludes the maximum, so any index from 0 to
			// Length-1 can be picked.
			audio.PlayOneShot(wind[Random.Range(0, wind.Length)]);
		}
	}
	
	private IEnumerator PlayGrump() {
		while(true) {
			yield return new WaitForSeconds(Random.Range(minGrumpTime, maxGrumpTime));
			if(GameManager.Instance.HaveWon) {
				StopCoroutine("PlayGrump");
				break;
			}
			audio.PlayOneShot(grumpy[Random.Range (0, grumpy.Length)]);
		}
	}
}
