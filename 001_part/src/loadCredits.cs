using UnityEngine;

[System.Serializable]
public partial class loadCredits : MonoBehaviour
{
	public virtual void OnMouseDown()
	{
		Application.LoadLevel(levelToLoad);
	}
}
