/*
 * Button that loads Main_Menu on release inside its pixel bounds, showing an optional loading
 * dialog and resetting time scale. It uses the same hit test as the other screen buttons and has
 * no press-start tracking.
 */
using UnityEngine;

public class LoadMainMenu : MonoBehaviour {
	public GameObject LoadingDialog;
	Texture normalTex;
	public Texture2D clickTex;
	GUITexture guiTex;
	GUITexture backTex;
	Transform myTransform;
	public bool onlyWhenNotPaused;
	
	void Awake(){
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}
	
	void Update(){
		// A time scale under .5 counts as paused here; in that case the button does nothing if
		// onlyWhenNotPaused is set.
		if(onlyWhenNotPaused && Time.timeScale < .5f){
			return;
		}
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
			// The normal texture comes back only while the mouse is held or released outside. With
			// no button held, the texture is left as it is.
			if(guiTexture.texture != normalTex){
				guiTexture.texture = normalTex;
			}
		}
	}
	
	void ButtonAction(){
		if(LoadingDialog != null){
			LoadingDialog.SetActiveRecursively(true);
		}
		// Time scale is restored before loading so a paused game does not carry the freeze into
		// the menu.
		Time.timeScale = 1;
		StopAllCoroutines();
		Application.LoadLevel("Main_Menu");
	}
}
