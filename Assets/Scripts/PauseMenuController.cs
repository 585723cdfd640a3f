/*
 * Animates a world-space pause box in and out over 0.25 s of real time. Awake takes the scene
 * position as the shown position and moves the box to initPosition. OpenPauseMenu and
 * ClosePauseMenu stamp the start time and set showGUI, and Update lerps from that stamp. The
 * uiScripts are switched on when an opening ends, and switched off together with the grey overlay
 * when a closing ends.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {

	private Vector3			initPosition = new Vector3(55.2f, 10.05043f, 0);
	private Vector3			finalPosition;

	private Transform 		myTransform;

	private float 			initTime;
	private const float		lerpTime = 0.25f;
	private bool			showGUI;
	/// <summary>
	/// This starts true while showGUI is false, so Update first runs a closing pass timed from 0.
	/// Once 0.25 s of real time has passed since startup, the box settles at initPosition with its
	/// scripts disabled.
	/// </summary>
	private bool			guiActive = true;

	public MonoBehaviour[]	uiScripts;
	public MeshRenderer 	greyTex;

	void Awake(){
		myTransform = transform;
		finalPosition = myTransform.position;
		myTransform.position = initPosition;
		greyTex.enabled = false;
	}

	// Update is called once per frame
	//Lerps between the two options for the GUI box
	void Update () {

		if(showGUI){
			if(!guiActive){
				
				// realtimeSinceStartup ignores timeScale, so the box still animates while the game
				// is paused.
				if(Time.realtimeSinceStartup - initTime <= lerpTime) {
					myTransform.position = Vector3.Lerp(initPosition, finalPosition, (Time.realtimeSinceStartup - initTime)/lerpTime);	
				} else {
					guiActive = true;
					myTransform.position = finalPosition;
					foreach (MonoBehaviour script in uiScripts) {
						script.enabled = true;
					}
				}
			}
		} else {
			if(guiActive){
				if(Time.realtimeSinceStartup - initTime <= lerpTime) {
					myTransform.position = Vector3.Lerp(finalPosition, initPosition, (Time.realtimeSinceStartup - initTime)/lerpTime);	
				} else {
					guiActive = false;
					showGUI = false;
					myTransform.position = initPosition;
					foreach (MonoBehaviour script in uiScripts) {
						script.enabled = false;
					}
					greyTex.enabled = false;
				}
			}
		}
	}
		
	public void ClosePauseMenu() {
		initTime = Time.realtimeSinceStartup;
		showGUI = false;
	}

	public void OpenPauseMenu() {
		initTime = Time.realtimeSinceStartup;
		showGUI = true;
		greyTex.enabled = true;
	}
}
