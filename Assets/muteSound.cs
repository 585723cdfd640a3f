/*
 * On click, hides muteGUI, shows muteGUI2 and sets the global audio volume to 1.
 */
using UnityEngine;

[System.Serializable]
public partial class muteSound : MonoBehaviour
{
	public GameObject muteGUI;
	public GameObject muteGUI2;

	public virtual void OnMouseDown()
	{
		muteGUI.active = false;
		muteGUI2.active = true;

		AudioListener.volume = 1;
	}
}
