/*
 * Drives one level tile on the selection screen. StartScore decides from the saved score key
 * whether the tile is coloured and clickable or greyed out, and shows up to three shields based on
 * the score. ClickButton passes clicks to the NewLevelSelectManager three parents up.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	public bool isEnabled;
	public GameObject image;
	public GameObject imageBW;
	public GameObject shield1;
	public GameObject shield2;
	public GameObject shield3;
	public UnityEngine.UI.Text highscore;
	public UnityEngine.UI.Text topScore;
	public UnityEngine.UI.Text rank;

	public string levelToLoad;
	NewLevelSelectManager manager;
	void Start () {
		// This depends on the hierarchy: the manager must sit on the great-grandparent, or manager
		// stays null and ClickButton fails.
		manager = transform.parent.parent.parent.GetComponent<NewLevelSelectManager>();
	}
	
	public void StartScore (int levelNum) {
		// Show the player's current high score for this level
        int newScore = PlayerPrefs.GetInt("Level_" + levelNum);

		// Level 1 is always unlocked, and every other level only once a score key exists for it.
		if (levelNum == 1 || PlayerPrefs.HasKey("Level_" + levelNum))
			Enable();
		else
			Disable();

		SetHighScore(newScore);
	}

	void Enable(){
		isEnabled = true;
		image.SetActive(true);
		imageBW.SetActive(false);
	}

	void Disable(){
		isEnabled = false;
		image.SetActive(false);
		imageBW.SetActive(true);
	}

	void SetHighScore(int newScore){
		// Integer division sets the shield count: 25000 gives 2 and 9999 gives 0. Any score of
		// 30000 or more lights all three.
		int shields = newScore/10000;

		if(shields >= 1){
			shield1.SetActive(true);
		}else{
			shield1.SetActive(false);
		}
		
		if(shields >= 2){
			shield2.SetActive(true);
		}else{
			shield2.SetActive(false);
		}
		
		if(shields >= 3){
			shield3.SetActive(true);
		}else{
			shield3.SetActive(false);
		}
		
		highscore.text = string.Empty + newScore;
	}

	public void SetTopScore(string score, string rankTxt){
		topScore.text = score;
		rank.text = rankTxt;
	}

	public void ClickButton(){
		// Greyed-out tiles ignore clicks.
		if(isEnabled){
			manager.StartLevel(levelToLoad);
		}
	}

}
