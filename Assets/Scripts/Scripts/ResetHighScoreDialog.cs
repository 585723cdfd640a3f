/*
 * Screen button that shows clickTex while the left button is held over its GUITexture. On release
 * over it, the button activates the dialog object and all its children.
 */
using UnityEngine;

public class ResetHighScoreDialog : MonoBehaviour
{
	public    GameObject dialog;
	private Texture     normalTex = null;
	public Texture2D    clickTex  = null ;
	
	private GUITexture guiTex = null;
	private Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}
	
	void Update ()
	{
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 mousePos = Input.mousePosition;
		
			// The position is in viewport units, so it is scaled by the screen size and then
			// offset by the pixel inset. At x 0.5 on an 800-wide screen with inset x -50, the left
			// edge is at 350.
			if(mousePos.x > myTransform.position.x*Screen.width + guiTex.pixelInset.x)
			{
				if(mousePos.x < myTransform.position.x*Screen.width + (guiTex.pixelInset.x + guiTex.pixelInset.width))
				{
					if(mousePos.y > myTransform.position.y*Screen.height + guiTex.pixelInset.y)
					{
						if(mousePos.y < myTransform.position.y*Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height))
						{
							if(clickTex != null)
							{
								guiTexture.texture = clickTex;
							}
							if(Input.GetMouseButtonUp(0))
							{
								ButtonAction();
							}
							return;
						}
					}
				}
			}
			if(guiTexture.texture != normalTex)
			{
				guiTexture.texture = normalTex;
			}
		}
	}
	
	void ButtonAction()
	{
		dialog.SetActiveRecursively(true);		
	}
}
