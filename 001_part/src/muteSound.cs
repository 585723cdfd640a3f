using UnityEngine;

[System.Serializable]
public partial class muteSound : MonoBehaviour
{
	public virtual void OnMouseDown()
	{
		muteGUI.active = false;
		muteGUI2.active = true;

		AudioListener.volume = 1;
	}
}
