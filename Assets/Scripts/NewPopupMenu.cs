/*
 * Handles the popup menu's quit button and analytics consent. The quit button is hidden except on
 * Windows and macOS standalone players. The statistics panel's Yes and No buttons close the panel
 * and store whether analytics is opted out.
 */
using UnityEngine;

public class NewPopupMenu : MonoBehaviour {

	public float				noQuitDelta;
	public GameObject			quitButton;
	public GameObject			statsObj;

	// Use this for initialization
	void Start () {
		if(!QuitAvailable()) {
			quitButton.SetActive(false);
		}	
	}

	private bool QuitAvailable()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			return true;	
		}
		return false;
	}

	public void PressStatistics() {
		statsObj.SetActive(true);
	}

	public void PressYes() {
		statsObj.SetActive(false);
		Analytics.setPlayerPref_disableAnalyticsByUserOptOut(false);
	}

	public void PressNo() {
		statsObj.SetActive(false);
		Analytics.setPlayerPref_disableAnalyticsByUserOptOut(true);
	}
}
