/*
 * Appends the given string to the end of a UI Text label's current content.
 */
using UnityEngine;

public class AppendCharacter : MonoBehaviour
{
	public UnityEngine.UI.Text text;
	
	public void AppendText (string textToAppend)
	{
		text.text += textToAppend;
	}
}
