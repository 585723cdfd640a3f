/*
 * A GUITexture button that moves the help pages by direction. Update hit-tests the mouse against
 * the texture's screen rectangle and shows the pressed texture while the button is held over it.
 * On release over it, Update calls ButtonAction. downOnMe, set by OnMouseDown, requires the press
 * to have started on this button.
 */
using UnityEngine;

public class helpScrollButtons : MonoBehaviour
{
	public helpManager manager;
	private Texture normalTex;
	public Texture2D clickTex;
	private GUITexture guiTex;
	private GUITexture backTex;
	private Transform myTransform;
	public int direction;
	public bool downOnMe;
	
	void Awake ()
	{
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}
	
	void Update ()
	{
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 mousePos = Input.mousePosition;
			// The transform position is a fraction of the screen, so x times Screen.width plus the
			// inset gives the left edge: 0.5 on an 800-pixel screen with inset -32 gives 368.
			if (mousePos.x > myTransform.position.x * Screen.width + guiTex.pixelInset.x)
			{
				if (mousePos.x < myTransform.position.x * Screen.width + (guiTex.pixelInset.x + guiTex.pixelInset.width))
				{
					if (mousePos.y > myTransform.position.y * Screen.height + guiTex.pixelInset.y)
					{
						if (mousePos.y < myTransform.position.y * Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height) )
						{
							//get mouse position, check if in area the box
							//change texture to click texture
							if (clickTex != null && downOnMe)
							{
								guiTexture.texture = clickTex;
							}
							//on up continue functionality
							if (Input.GetMouseButtonUp(0))
							{
								ButtonAction();
							}
							return;
						}
					}
				}
			}
			//if not, then texture to normal
			if (guiTexture.texture != normalTex)
			{
				guiTexture.texture = normalTex;
			}
			if (Input.GetMouseButtonUp(0))
			{
				// Releasing outside cancels the press, so a later release over the button does
				// nothing.
				downOnMe = false;
			}
		}
	}
	
	void OnMouseDown () 
	{
		downOnMe = true;
	}
	
	void ButtonAction ()
	{
		if (downOnMe)
		{
			// Pages out of range are clamped by ScrollToCurrentPage.
			manager.currentPage += direction;
			manager.ScrollToCurrentPage();
			guiTexture.texture = normalTex;
		}
		downOnMe = false;
	}
}
