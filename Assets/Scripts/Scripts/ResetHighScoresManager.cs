/*
 * Shows or hides this object as the reset prompt. On confirm, it clears all PlayerPrefs except
 * "did" and then loads Level_Select.
 */
using UnityEngine;

public class ResetHighScoresManager : MonoBehaviour {
	
	
	public void PressReset() {
		this.gameObject.SetActive(true);
	}
	
	public void PressNo() {
		this.gameObject.SetActive(false);
	}
	
	public void PressYes() {
		
		if(PlayerPrefs.HasKey("did"))
		{
			string tempDID = PlayerPrefs.GetString("did");
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("did", tempDID);
		}
		else
		{
			PlayerPrefs.DeleteAll();
		}
	
		Application.LoadLevel("Level_Select");
		
	}

}
