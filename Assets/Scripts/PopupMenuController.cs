/*
 * Runs a toggle button, drawn as a GUITexture, that slides a sub-menu open and shut. Update moves
 * lerpTimer toward 1 or 0 and places subTransform between initPosition and finalPosition by that
 * amount. The button textures show while the menu opens, uiScripts are enabled once it is fully
 * open, and both are turned off once it is fully closed. Update also hit-tests the mouse against
 * the button's pixel rectangle, swaps pressed and normal textures, and toggles showGUI on release.
 */
using UnityEngine;

public class PopupMenuController : MonoBehaviour {

	private Vector3			initPosition = new Vector3(0, -0.4f, 0);
	private Vector3	 		finalPosition = Vector3.zero;

	public Transform      subTransform;
	public MonoBehaviour[] uiScripts;
	public GUITexture[] 	buttontextures;
	private Texture 		normalTex;
	public  Texture2D		clickTex;
	private GUITexture 		guiTex;
	private Transform 		myTransform;
	private float 			lerpTimer;
	/// <summary>
	/// lerpTimer changes by deltaTime/0.25 each frame, about 0.067 per frame at 60 fps, so a full
	/// slide takes a quarter second.
	/// </summary>
	private const float		lerpTime = 0.25f;
	private bool			showGUI;
	/// <summary>
	/// This starts true while showGUI is false and lerpTimer is 0, so the first Update completes a
	/// closing pass at once and the menu begins hidden with its scripts off.
	/// </summary>
	private bool			guiActive = true;

	public Texture2D		retractTex;
	public Texture2D		retractTexClick;
	public GUITexture		backTex;

	public GameObject		quitButton;
	private Vector3			noQuitInitPosition = new Vector3(0, -0.3f, 0);

	void Awake(){
		if(!QuitAvailable()) {
			// Without a quit option the sub-menu starts nearer its open position, and the backdrop
			// is resized.
			initPosition = noQuitInitPosition;
			quitButton.active = false;
			backTex.pixelInset = new Rect(-37.5f, -150, 75, 210);
		}
		subTransform.localPosition = initPosition;
		myTransform = transform;
		guiTex = guiTexture;
		normalTex = guiTex.texture;
	}

	private bool QuitAvailable() 
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			return true;	
		}
		return false;
	}

	// Update is called once per frame
	//Lerps between the two options for the GUI box
	void Update () {
	
		if(showGUI){
			lerpTimer 	 += Time.deltaTime/lerpTime;
			lerpTimer = Mathf.Clamp01(lerpTimer);
			foreach(GUITexture t in buttontextures){
				t.enabled = true;
			}
			if(!guiActive && lerpTimer >= 1) {
				guiActive = true;
				subTransform.position = finalPosition;
				foreach (MonoBehaviour script in uiScripts) {
					script.enabled = true;
				}
			}
		} else {
			lerpTimer 	 -= Time.deltaTime/lerpTime;
			lerpTimer = Mathf.Clamp01(lerpTimer);
			if(guiActive && lerpTimer <= 0) {
				guiActive = false;
				showGUI = false;
				subTransform.position = initPosition;
				foreach(GUITexture t in buttontextures){
					t.enabled = false;
				}
				foreach (MonoBehaviour script in uiScripts) {
					script.enabled = false;
				}
			}
		}
		// This runs every frame in either state, so the sub-menu always sits lerpTimer of the way
		// from initPosition to finalPosition. Without quit, for example, a lerpTimer of 0.5 gives
		// (0, -0.15, 0).
		subTransform.localPosition = Vector3.Lerp(initPosition, finalPosition, lerpTimer);
		
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 mousePosition = Input.mousePosition;
			// The button rectangle is its viewport position converted to pixels, offset by
			// pixelInset. For example, x 0.5 on a 1024-wide screen with inset x -32 and width 64
			// spans pixels 480 to 544.
			if(mousePosition.x > ((myTransform.position.x) * Screen.width + guiTex.pixelInset.x) &&
				 mousePosition.x < ((myTransform.position.x) * Screen.width + (guiTex.pixelInset.x+guiTex.pixelInset.width)) )
			{
				if (mousePosition.y > ((myTransform.position.y) * Screen.height + guiTex.pixelInset.y) && 
				    mousePosition.y < ((myTransform.position.y) * Screen.height + (guiTex.pixelInset.y+guiTex.pixelInset.height)) )
				{
					// While the mouse is held over the button it shows its pressed texture, using
					// the retract version when the menu is open.
					if(showGUI){
						guiTexture.texture = retractTexClick;
					} else {
						guiTexture.texture = clickTex;
					}
					
					// The toggle fires only on a release inside the rectangle, so moving off the
					// button before releasing cancels it.
					if (Input.GetMouseButtonUp(0))
					{
						ButtonAction();	
					}
				}
				else
				{
					if(showGUI && guiTexture.texture != retractTex){
						guiTexture.texture = retractTex;
					} else if (!showGUI && guiTexture.texture != normalTex){
						guiTexture.texture = normalTex;
					}
				}
			}
			else
			{
				if(showGUI && guiTexture.texture != retractTex){
					guiTexture.texture = retractTex;
				} else if (!showGUI && guiTexture.texture != normalTex){
					guiTexture.texture = normalTex;
				}
			}
		}
		else{
			// With no press, the texture returns to the retract or normal image for the current
			// state, assigned only when it differs.
			if(showGUI && guiTexture.texture != retractTex){
				guiTexture.texture = retractTex;
			} else if (!showGUI && guiTexture.texture != normalTex){
				guiTexture.texture = normalTex;
			}
		}
	}

	/// <summary>
	/// Flipping showGUI reverses the slide from wherever lerpTimer is, so a toggle in mid-slide
	/// turns back without jumping.
	/// </summary>
	private void ButtonAction() {
		showGUI = !showGUI;
	}
}
