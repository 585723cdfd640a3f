/*
 * End-game screen button that calls EndGameManager.Instance.turnOn with NextScreen when released
 * inside its bounds. It uses the same pixel-inset hit test as the other buttons.
 */
using UnityEngine;

public class MoveToScreen : MonoBehaviour {

	public int NextScreen;
	
	Texture normalTex;
	public Texture2D clickTex;
	GUITexture guiTex;
	GUITexture backTex;
	Transform myTransform;
	
	void Awake(){
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}
	
	void Update(){
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)){
			Vector2 fingerPos = Input.mousePosition;
			if(fingerPos.x > (myTransform.position.x*Screen.width+guiTex.pixelInset.x)){
				if(fingerPos.x < (myTransform.position.x*Screen.width+(guiTex.pixelInset.x+guiTex.pixelInset.width))){
					if(fingerPos.y > (myTransform.position.y*Screen.height+guiTex.pixelInset.y)){
						if(fingerPos.y < (myTransform.position.y*Screen.height+(guiTex.pixelInset.y+guiTex.pixelInset.height))){
							if(clickTex != null){
								guiTexture.texture = clickTex;
							}
							if(Input.GetMouseButtonUp(0)){
								ButtonAction();
							}
							return;
						}
					}
				}
			}
			if(guiTexture.texture != normalTex){
				guiTexture.texture = normalTex;
			}
		} else if(guiTexture.texture != normalTex) {
			guiTexture.texture = normalTex;
		}
	}
	
	void ButtonAction(){
		// EndGameManager.Instance must already be set when the button is released.
		EndGameManager.Instance.turnOn(NextScreen);
	}
}
