/*
 * A mouse-event button swaps to the hover texture when the pointer enters and back to the normal
 * one when it leaves, and loads levelToLoad on press.
 */
using UnityEngine;

[System.Serializable]
public partial class hover_text : MonoBehaviour
{
	public string levelToLoad;
	public Texture2D hoverTex;
	public Texture2D normalTex;

	public virtual void OnMouseEnter()
	{
		guiTexture.texture = hoverTex;
	}

	public virtual void OnMouseExit()
	{
		guiTexture.texture = normalTex;
	}

	public virtual void OnMouseDown()
	{
		Application.LoadLevel(levelToLoad);
	}
}
