using UnityEngine;

[System.Serializable]
public partial class hover_text : MonoBehaviour
{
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
