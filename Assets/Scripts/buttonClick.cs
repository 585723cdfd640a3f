/*
 * Plays clickSound at clickVol through a freshly instantiated AudioOneShot each time ClickSFX
 * runs.
 */
using UnityEngine;

public class buttonClick : MonoBehaviour
{
	
	public AudioClip clickSound;
	public float clickVol = 1f;
	public AudioOneShot AudioShot;
	
	public void ClickSFX()
	{
		AudioOneShot tempAudio = (AudioOneShot) Instantiate(AudioShot);
		tempAudio.PlayIt(clickSound,clickVol,0.4f);
	}

}
