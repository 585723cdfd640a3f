/*
 * On click, shows muteGUI, hides muteGUI2 and silences all audio by setting the listener volume to
 * 0.
 */
using UnityEngine;

[System.Serializable]
public partial class muteSoundActive : MonoBehaviour
{
	public GameObject muteGUI;
	public GameObject muteGUI2;

	public virtual void OnMouseDown()
	{
		muteGUI.active = true;
		muteGUI2.active = false;

		AudioListener.volume = 0;
	}
}
