/*
 * Level button that needs both the press and the release inside its GUITexture. A press inside
 * sets downOnMe, and a release inside asks the manager to jump to its level only if downOnMe was
 * set.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour
{
	public SelectLevelManager manager = null;
	private GUITexture guiTex = null;
	private Transform myTransform;
	
	public 	   bool     downOnMe      = false;
	
	void Awake()
	{
		myTransform = transform;
		guiTex = guiTexture;
	}
	
	void Update ()
	{
		Vector2 mousePos = Input.mousePosition;
		if(Input.GetMouseButtonDown(0))
		{			
			if(mousePos.x > myTransform.position.x*Screen.width + guiTex.pixelInset.x)
			{
				if(mousePos.x < myTransform.position.x*Screen.width + (guiTex.pixelInset.x + guiTex.pixelInset.width))
				{
					if(mousePos.y > myTransform.position.y*Screen.height + guiTex.pixelInset.y)
					{
						if(mousePos.y < myTransform.position.y*Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height))
						{
							// set down on me
							downOnMe = true;
						}
					}
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(mousePos.x > myTransform.position.x*Screen.width + guiTex.pixelInset.x)
			{
				if(mousePos.x < myTransform.position.x*Screen.width + (guiTex.pixelInset.x + guiTex.pixelInset.width))
				{
					if(mousePos.y > myTransform.position.y*Screen.height + guiTex.pixelInset.y)
					{
						if(mousePos.y < myTransform.position.y*Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height))
						{											
							ButtonAction();
							return;
						}
					}
				}
			}
			// Releasing outside the button clears downOnMe, which cancels the press.
			downOnMe = false;
		}
	}
	
	private void ButtonAction()
	{
		// A release inside after a press elsewhere does nothing, because downOnMe is still false.
		if((manager != null) && downOnMe)
		{
			manager.JumpToLevel();	
		}
		// Cleared after every release inside, so the next selection needs a new press.
		downOnMe = false;		
	}
}
