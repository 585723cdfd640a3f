using UnityEngine;

public class CloseHelpButton : MonoBehaviour 
{
	private Texture normalTex;
	public Texture2D clickTex;
	private GUITexture guiTex;
	private GUITexture backTex;
	private Transform  myTransform;
	public bool   onlyWhenNotPaused;
	
	GameObject helpPopUp;
	
	public bool fromMenu;
	
	void Awake() {
		myTransform = transform;
		helpPopUp = transform.parent.gameObject;
		
	}

	void Update () 
	{
	}
	
	void ButtonAction()
	{
		helpPopUp.SendMessage("ScrollToCurrentPage");
		if( fromMenu == false)
		{
			Time.timeScale = 1;
		}
		helpPopUp.SetActive (false);		

	}
}
