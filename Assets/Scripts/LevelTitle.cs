/*
 * Sets the pause title from the list, using the number taken from the scene name. For example,
 * "Level_11" gives 11 and reads index 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTitle : MonoBehaviour {
	public List<string> levelTitlesText;
	public UnityEngine.UI.Text titleSpotPause;
	void Start () {
		int levNum;
		string txt = Application.loadedLevelName.Replace("Level_", string.Empty);

		if (int.TryParse (txt, out levNum)) {
			// The index is levNum-1, so the list needs at least levNum entries.
			titleSpotPause.text = levelTitlesText[levNum-1];
		}else{
			Debug.LogError("Couldn't parse the level number from the level name. Make sure the level name is like 'Level_11'");
			// If the number cannot be parsed, the first title is used.
			titleSpotPause.text = levelTitlesText[0];
		}
    }
}
