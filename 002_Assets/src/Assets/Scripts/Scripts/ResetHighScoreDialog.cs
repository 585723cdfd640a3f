using UnityEngine;

public class ResetHighScoreDialog : MonoBehaviour
{
	public    GameObject dialog;
	private Texture     normalTex = null;
	public Texture2D    clickTex  = null ;
	
	private GUITexture guiTex = null;
	private Transform myTransform;
	
	void ButtonAction()
	{
		dialog.SetActiveRecursively(true);		
	}
}
