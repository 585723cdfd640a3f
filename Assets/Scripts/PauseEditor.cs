/*
 * Holds only a public paused flag that the Inspector or other scripts can set.
 */
using UnityEngine;

public class PauseEditor : MonoBehaviour {
	public bool paused;
	void Update () {
		
	}
}
