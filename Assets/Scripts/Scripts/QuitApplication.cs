/*
 * Quits the application when ButtonAction is called, for example from a UI button.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour 
{
	public void ButtonAction()
	{
		Application.Quit();
	}
}
