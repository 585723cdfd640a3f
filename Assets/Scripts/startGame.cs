using UnityEngine;

public class startGame : MonoBehaviour
{
	public string selectLevelScene;
	public string firstLevelScene;
	public GameObject LoadingDialog;
	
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
			// The box is the viewport position times screen size, offset by pixelInset in pixels.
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
		}
	}
	
    private void ButtonAction()    
    {
        // The loading dialog and all its children are activated before the scene load is
        // requested.
        LoadingDialog.SetActiveRecursively(true);
        Application.LoadLevel(selectLevelScene);
    }
}
