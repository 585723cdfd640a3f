/*
 * Uses the same press-and-release GUITexture button test. On a release over the button it tells
 * the parent popup to ScrollToCurrentPage, sets Time.timeScale to 1 unless fromMenu is set, and
 * deactivates the popup.
 */
using UnityEngine;

public class CloseHelpButton : MonoBehaviour 
{
	private Texture normalTex;
	public Texture2D clickTex;
	private GUITexture guiTex;
	private GUITexture backTex;
	private Transform  myTransform;
	public bool   onlyWhenNotPaused;
	
	GameObject helpPopUp;
	
	public bool fromMenu;
	
	void Awake() {
		myTransform = transform;
		// Requires a parent, whose GameObject is the popup this button closes.
		helpPopUp = transform.parent.gameObject;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}

	void Update () 
	{
		// A time scale below 0.5 counts as paused, and the button then ignores input when
		// onlyWhenNotPaused is set.
		if(onlyWhenNotPaused && Time.timeScale < .5f)
		{
			return;
		}
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 pos = Input.mousePosition;
			
			if(pos.x  > myTransform.position.x * Screen.width  + guiTex.pixelInset.x)
			if(pos.x  < myTransform.position.x * Screen.width  + (guiTex.pixelInset.x  + guiTex.pixelInset.width))
			if(pos.y  > myTransform.position.y * Screen.height + guiTex.pixelInset.y)
			if(pos.y  < myTransform.position.y * Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height))
			{
				if (clickTex != null)
				{ 
					guiTexture.texture = clickTex;    
				}
				if(Input.GetMouseButtonUp(0))
				{
					ButtonAction();	
				}
				return;
			}
			if(guiTexture.texture != normalTex)
			{
				guiTexture.texture = normalTex;	
			}
		}
	}
	
	void ButtonAction()
	{
		helpPopUp.SendMessage("ScrollToCurrentPage");
		if( fromMenu == false)
		{
			// When fromMenu is set, closing leaves Time.timeScale unchanged.
			Time.timeScale = 1;
		}
		helpPopUp.SetActive (false);		

	}
}
