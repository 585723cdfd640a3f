/*
 * Scroll arrow with the same hand-made hit test as the page indicators. When a press that began on
 * it is released inside its bounds, it asks the manager to scroll by its direction.
 */
using UnityEngine;

public class LevelSelectScrollButtons : MonoBehaviour {
	public levelSelectManager manager;
	
	Texture normalTex;
	public Texture2D clickTex;
	GUITexture guiTex;
	GUITexture backTex;
	Transform myTransform;
	public int direction;
	
	public bool downOnMe;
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
							// The highlight shows only if the press began on this button.
							if(clickTex != null && downOnMe){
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
			if(Input.GetMouseButtonUp(0)){
				// Releasing elsewhere clears the press, so dragging back and releasing over the
				// button later will not scroll.
				downOnMe = false;
			}
		}
	}
	
	void OnMouseDown(){
		downOnMe = true;
	}

	void ButtonAction(){
		if(downOnMe){
			// direction is passed as it is; ScrollSelect decides what its value means.
			manager.ScrollSelect(direction);
			guiTexture.texture = normalTex;
		}
		downOnMe = false;
	}
}
