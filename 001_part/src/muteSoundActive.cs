using UnityEngine;

[System.Serializable]
public partial class muteSoundActive : MonoBehaviour
{
	public virtual void OnMouseDown()
	{
		muteGUI.active = true;
		muteGUI2.active = false;

		AudioListener.volume = 0;
	}
}
