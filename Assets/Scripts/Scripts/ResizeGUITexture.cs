using UnityEngine;

public class ResizeGUITexture : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// This script is for adjusting the display for various screen aspect ratios	
		// In our case, we know the desktop resolution will be 800x600
		// meaning that the native aspect ratio will be 1.33
		
		GUITexture currentTexture = GetComponent<GUITexture>();
		// Scales the inset from an 800x600 layout. At 1600x1200, position and size double. At
		// other aspect ratios, x and y stretch by different amounts.
		currentTexture.pixelInset = new Rect(currentTexture.pixelInset.x*(Screen.width/800f), currentTexture.pixelInset.y*(Screen.height/600f), 
										     currentTexture.pixelInset.width*(Screen.width/800f), currentTexture.pixelInset.height*(Screen.height/600f));
	}
}
