using UnityEngine;

public class ResizeGUITexture : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// This script is for adjusting the display for various screen aspect ratios	
		// In our case, we know the desktop resolution will be 800x600
		// meaning that the native aspect ratio will be 1.33
		
		GUITexture currentText = GetComponent<GUITexture>();
		currentText.pixelInset = new Rect(currentText.pixelInset.x*(Screen.width/800f), currentText.pixelInset.y*(Screen.height/600f), 
										  currentText.pixelInset.width*(Screen.width/800f), currentText.pixelInset.height*(Screen.height/600f));
	}
}
