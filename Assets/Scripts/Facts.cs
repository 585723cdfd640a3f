/*
 * Picks this level's fact text from the scene name and, when forceNextLevelName is set, passes it
 * to the next-level button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Facts : MonoBehaviour {
	
	public string forceNextLevelName;
	[Multiline]
	public string[] factsText;
	public Sprite[] facts;
	public Text ourText;
	public LoadNextLevelFromFact nextLevelButton;
	
	
	void Awake () {
		
		// For example, "Level_3_Fact" yields "3", so factsText[2] is shown; any non-numeric
		// remainder makes int.Parse throw.
		string levelString = Application.loadedLevelName.Replace("Level_", string.Empty).Replace ("_Fact", string.Empty);
		
		int levelint = int.Parse (levelString);
		ourText.text = factsText[levelint-1];

		if(forceNextLevelName.Length > 0) 
			nextLevelButton.ForceNextLevelName = forceNextLevelName;

	}
}
