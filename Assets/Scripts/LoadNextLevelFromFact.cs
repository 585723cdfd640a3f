/*
 * Button handler that loads Level_N+1 from scene Level_N_Fact, or ForceNextLevelName if set, at
 * normal time scale.
 */
using UnityEngine;

public class LoadNextLevelFromFact : MonoBehaviour
{
	public string ForceNextLevelName = string.Empty;
	
	public void ButtonAction()
	{
		string levelString = Application.loadedLevelName.Replace("Level_", string.Empty).Replace("_Fact", string.Empty);
		// Level_7_Fact gives 7, so Level_8.
		string levelToLoad = "Level_" + (int.Parse(levelString) + 1);
		if (ForceNextLevelName.Length > 0)
		{
			levelToLoad = ForceNextLevelName;
		}
		Time.timeScale = 1;
		Application.LoadLevel(levelToLoad);
	}
}
