/*
 * Loads the named scene on the first frame that this object's AudioSource is not playing.
 */
using UnityEngine;

public class JumpOnEndAudio : MonoBehaviour {

	public string LevelName;

	void Update(){
		if(!audio.isPlaying){
			Application.LoadLevel(LevelName);
		}
	}
}
