/*
 * Loads the scene named levelToLoad when the object is clicked.
 */
using UnityEngine;

[System.Serializable]
public partial class loadCredits : MonoBehaviour
{
	public string levelToLoad;

	public virtual void OnMouseDown()
	{
		Application.LoadLevel(levelToLoad);
	}
}
