/*
 * Makes a GUITexture act as a quit button: while the left mouse button is held or released over
 * its screen rectangle it shows the click texture, and on release it resets the time scale and
 * quits.
 */
using UnityEngine;

[System.Serializable]
public partial class QUIT : MonoBehaviour
{
	public Texture2D clickTex;
	private Texture2D normalTex;
	private GUITexture guiTex;
	private Transform myTransform;

	public virtual void Awake()
	{
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = (Texture2D)guiTex.texture;
	}

	public virtual void Update()
	{
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			var mousePos2D = Input.mousePosition;

			// The rectangle is viewport position times screen size plus pixel inset; e.g. x 0.5 on
			// an 800-pixel screen, inset x -50 and width 100, spans 350 to 450 exclusive.
			if (mousePos2D.x > myTransform.position.x * Screen.width + guiTex.pixelInset.x)
				if (mousePos2D.x < myTransform.position.x * Screen.width + (guiTex.pixelInset.x + guiTex.pixelInset.width))
					if (mousePos2D.y > myTransform.position.y * Screen.height + guiTex.pixelInset.y)
						if (mousePos2D.y < myTransform.position.y * Screen.height + (guiTex.pixelInset.y + guiTex.pixelInset.height))
						{
							//rollover action
							if (clickTex != null) guiTexture.texture = clickTex;

							if (Input.GetMouseButtonUp(0))
							{
								Time.timeScale = 1;
								Application.Quit();
							}

							return;
						}

			//check if reseting from rollover, and set back to normal
			if (guiTexture.texture != normalTex) guiTexture.texture = normalTex;
		}
	}

	public virtual void OnDisable()
	{
		guiTexture.texture = normalTex;
	}
}
