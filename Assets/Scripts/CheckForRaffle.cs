/*
 * Works as a GUITexture button. Holding the left mouse button over it shows clickTex, and
 * releasing over it makes EndGameManager show RaffleScreen or AfterRaffleScreen, chosen from the
 * current local date.
 */
using UnityEngine;
using System;

public class CheckForRaffle : MonoBehaviour 
{
	public int RaffleScreen;
	public int AfterRaffleScreen;
	private Texture normalTex;
	public Texture2D clickTex;
	private GUITexture guiTex;
	private GUITexture backTex;
	private Transform  myTransform;
	
	
	void Awake() {
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;	
	}
	
	void Update () 
	{
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 pos = Input.mousePosition;
			
			// Position is in screen fractions and pixelInset is in pixels; e.g. x 0.5 on a
			// 1024-wide screen with inset x -64 and width 128 hits only for 448 < x < 576, with
			// the edges excluded.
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
			
			// A press outside the rectangle restores the normal texture.
			if(guiTexture.texture != normalTex)
			{
				guiTexture.texture = normalTex;	
			}
		}	
	}

	void ButtonAction()
	{
		// Local device time; the window is tested on year, month and day separately.
		DateTime now = DateTime.Now;

		int year = now.Year;
		int month = now.Month;
		int day = now.Day;

		// if date is before jan 16 2012 show raffle screen
		if ((year == 2011 && month >= 11) || (year == 2012 && month == 1 && day < 16))
		{
			// The value is an index into EndGameManager.Screens, and turnOn hides every other
			// screen first.
			EndGameManager.Instance.turnOn(RaffleScreen);
		}
		else // don't show raffle screen if date is after cut off
		{
			EndGameManager.Instance.turnOn(AfterRaffleScreen);
		}
	}
}
