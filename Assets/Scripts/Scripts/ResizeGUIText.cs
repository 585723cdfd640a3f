using UnityEngine;

public class ResizeGUIText : MonoBehaviour 
{
	public Font smallerFont;
	// Use this for initialization
	void Awake () 
	{
		// This script is for adjusting the display for various screen aspect ratios	
		// In our case, we know the desktop resolution will be 800x600
		// meaning that the native aspect ratio will be 1.33
		
		GUIText currentText = GetComponent<GUIText>();
		// Offsets are scaled from an 800x600 layout. On 1024x768 both factors are 1.28, and on
		// 800x600 nothing changes.
		currentText.pixelOffset = new Vector2(currentText.pixelOffset.x*(Screen.width/800f), currentText.pixelOffset.y*(Screen.height/600f));
		// Narrow screens switch to the smaller font as well.
		if(Screen.width < 500)
		{
			currentText.font = smallerFont;	
		}
	}
}
