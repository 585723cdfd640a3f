/*
 * Toggle button that mutes or unmutes all audio through the global AudioListener volume. The press
 * and rest textures are chosen from the current state each frame.
 */
using UnityEngine;

public class MuteController : MonoBehaviour {

	public Texture2D volumeOnTexture;
	public Texture2D volumeOnTextureClick;
	public Texture2D muteTexture;
	public Texture2D muteTextureClick;
	/// <summary>
	/// Static, so every instance shares the mute state and it persists across scene loads.
	/// </summary>
	static bool muted = false;
	AudioListener cameraListener;
	GUITexture guiTex;
	Transform myTransform;
	bool waitOneFrame;
	void Awake () {
		myTransform = transform;
		guiTex = guiTexture;
	}

	void Update () {
		// The frame after a toggle is skipped, so the texture ButtonAction set stays for one frame
		// instead of being replaced at once by the idle branch.
		if(waitOneFrame){
			waitOneFrame = false;
			return;
		}
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)){
			Vector2 fingerPos = Input.mousePosition;
			if(fingerPos.x > (myTransform.position.x*Screen.width+guiTex.pixelInset.x)){
				if(fingerPos.x < (myTransform.position.x*Screen.width+(guiTex.pixelInset.x+guiTex.pixelInset.width))){
					if(fingerPos.y > (myTransform.position.y*Screen.height+guiTex.pixelInset.y)){
						if(fingerPos.y < (myTransform.position.y*Screen.height+(guiTex.pixelInset.y+guiTex.pixelInset.height))){
							if(muted){
								// The click textures are optional; if one is null, the current
								// texture stays.
								if(muteTextureClick != null){
									guiTexture.texture = muteTextureClick;
								}
							}else{
								if(volumeOnTextureClick != null){
									guiTexture.texture = volumeOnTextureClick;
								}
							}
							if(Input.GetMouseButtonUp(0)){
								ButtonAction();
							}
							return;
						}
					}
				}
			}
			if(muted){
				if(guiTexture.texture != muteTexture){
					guiTexture.texture = muteTexture;
				}
			}else{
				if(guiTexture.texture != volumeOnTexture){
					guiTexture.texture = volumeOnTexture;
				}
			}
		}else{
			// With no mouse button held, the resting texture always matches the mute state.
			if(muted){
				if(guiTexture.texture != muteTexture){
					guiTexture.texture = muteTexture;
				}
			}else{
				if(guiTexture.texture != volumeOnTexture){
					guiTexture.texture = volumeOnTexture;
				}
			}
		}
	}
	void ButtonAction(){
		if(muted == true){
			muted = false;
			// Unmuting shows the volume-on click texture, and muting shows the plain mute texture.
			guiTexture.texture = volumeOnTextureClick;
		}else{
			muted = true;
			guiTexture.texture = muteTexture;
		}
		// The global listener volume is set to 0 or 1, overwriting any other level set elsewhere.
		AudioListener.volume = muted ? 0 : 1;
		waitOneFrame = true;
	}
}
