using UnityEngine;

public class resumePlay : MonoBehaviour
{
	public PauseMenuController menuController;
	
	private Texture normalTex;
	public Texture2D clickTex;
	private GUITexture guiTex;
	private Transform myTransform;
	
	void Awake ()
	{
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 mousePos = Input.mousePosition;
			// The box is the viewport position scaled to pixels plus pixelInset, e.g. x 0.5 on an
			// 800-wide screen with inset x -50 gives a left edge of 350.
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
							if (clickTex != null)
							{
								guiTexture.texture = clickTex;
							}
							//on up continue functionality
							if (Input.GetMouseButtonUp(0))
							{
								Time.timeScale = 1f;
								menuController.ClosePauseMenu();
								GameManager.Instance.InputManager.SkipNextFrame();
							}
							// Returning early keeps the click texture while the pointer stays
							// inside.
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
		}
		else if (guiTexture.texture != normalTex)
		{
			guiTexture.texture = normalTex;
		}
	}
}
