/*
 * Builds a horizontally scrolling level select screen, fetches global top scores and starts
 * levels. Awake sizes the scroll content, creates one panel per entry in levels and records the
 * key names Level_1, Level_2 and so on. It then starts GetTopScores, and Start opens each panel's
 * ranking box with a 0.05 s stagger. levels, levelObjs and levelNames are filled in the same
 * order, and GetTopScores relies on this to match the i-th reply line to the i-th panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewLevelSelectManager : MonoBehaviour {

	[System.Serializable]
	public class Level {
		public Sprite 	levelImageSprite;
		public Sprite 	levelImageSpriteBW;
		public string 	levelToLoad;
	}
	
	private const float LevelWidth				= 299;
	private const float YPos					= 0;
	private const float StartXPos				= 180;
	
	public List<Level> 	levels;
	public List<GameObject> levelObjs;
	public List<string> 	levelNames;
	public RectTransform 	scrollContent;
	private float 			currentXPos;
	public GameObject		LoadingDialog;
	public bool 			isRetrieved;

	private string			url			= "http://gamelab.example/grumpysnowmen2/topscores.php";

	void Awake () {
		// Adjust scrollview content size
		var size = scrollContent.sizeDelta;
		// The content width is one 299-unit slot per level plus a 50-unit margin, so 4 levels give
		// 4*299+50 = 1246.
		size.x = levels.Count*LevelWidth + 50;
		scrollContent.sizeDelta = size;
		
		// Panels start at x 180, and each CreateLevel call advances the position, so level k
		// (counting from 0) sits at 180+299k.
		currentXPos = StartXPos;

		int i = 1;
		foreach(var level in levels) {
			var levelRect = CreateLevel(level);	
			// StartScore receives the 1-based level number, which matches the Level_i key added
			// next.
			levelRect.GetComponent<LevelController>().StartScore(i);
			levelNames.Add("Level_" + i);
			i++;
		}

		StartCoroutine("GetTopScores");
	}
	
	// Open each level as quickly as possible
	void Start () {
		for(int i = 0;i < levelObjs.Count;i++){
			// Panel i opens after i*0.05 seconds, so with 10 panels the last one starts at 0.45 s.
			StartCoroutine("PushScoresPanel", i);
		}
	}

	private IEnumerator PushScoresPanel(int i) {
		yield return new WaitForSeconds(i*0.05f);
		levelObjs[i].transform.Find("Ranking Background").GetComponent<OpenDisplay>().Open();
	}

	private RectTransform CreateLevel(Level level) {
		// Each call loads the panel prefab from Resources and appends it to levelObjs, so each
		// panel's index in levelObjs follows the order of the calls.
		GameObject go = Instantiate(Resources.Load("Level New New New")) as GameObject;
		levelObjs.Add(go);
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.Find("Background").Find("Image").GetComponent<Image>().sprite = level.levelImageSprite;
		rt.Find("Background").Find("BW Image").GetComponent<Image>().sprite = level.levelImageSpriteBW;
		// Passing false keeps the prefab's local layout, so the anchoredPosition set below is
		// relative to the scroll content.
		rt.SetParent(scrollContent.transform, false);
		rt.anchoredPosition = new Vector2(currentXPos, YPos);
		rt.GetComponent<LevelController>().levelToLoad = level.levelToLoad;
		currentXPos += LevelWidth;
		return rt;
	}

	/// <summary>
	/// A pos of -1 appends the level. Any other value inserts it at that index, and List.Insert
	/// throws if the index lies outside 0..Count. Panels are built from levels only in Awake, so
	/// entries added afterwards get no panel here.
	/// </summary>
	public void AddToList(Sprite colorImg, Sprite bwImg, string levelToLoad, int pos) {
		Level newLevel 				= new Level();
		newLevel.levelImageSprite 	= colorImg;
		newLevel.levelImageSpriteBW = bwImg;
		newLevel.levelToLoad 		= levelToLoad;
		
		if(pos == -1) {
			levels.Add(newLevel);
		}
		else {
			levels.Insert(pos, newLevel);
		}
	}

	public void StartLevel(string levelToLoad) {
		if(LoadingDialog) {
			LoadingDialog.SetActive(true);
		}
		Time.timeScale = 1;	// Make sure Time.timeScale set to 1

		StopCoroutine("GetTopScores");
		// This also halts any PushScoresPanel coroutine that is still waiting.
		StopAllCoroutines();

		Application.LoadLevel(levelToLoad);
	}

	public void NoInternet() {
		foreach(GameObject obj in levelObjs) {
			obj.GetComponent<LevelController>().SetTopScore("Not available", "Not available");
		}
	}


	IEnumerator GetTopScores() {
		// When the device reports no network, the request is skipped, isRetrieved stays false and
		// every panel shows Not available.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			
			WWWForm form = new WWWForm();
			// The form sends a comma-separated list of level keys plus each key's locally stored
			// score. PlayerPrefs.GetInt returns 0 for a level that has never been scored.
			form.AddField("levels", string.Join(",", levelNames.ToArray()));
			foreach(string level in levelNames) {
				form.AddField(level, PlayerPrefs.GetInt(level).ToString());
			}
			WWW www = new WWW(url, form);
			yield return www;
			
			if (www.error != null) {
				Debug.Log("www error " + www.error);
			}
			else {
				// The reply is read as one line per level in levelNames order, with each line
				// split on tabs into top score and rank. A missing line becomes Not available.
				string[] scores = www.text.Split ('\n');
				for (var i = 0; i < levelNames.Count; i++){
					string[] values = (i < scores.Length ? scores[i] : "Not available").Split('\t');
					LevelController lc = levelObjs[i].GetComponent<LevelController>();	
					// A local score of 0 means the player has no score on that level, so the rank
					// shows Not Ranked whatever the server sent.
					if(PlayerPrefs.GetInt(levelNames[i]) == 0) {
						lc.SetTopScore(values[0], "Not Ranked");
					}
					else {
						lc.SetTopScore(values[0], values.Length > 1 ? values[1] : "Not available");
					}

				}
				isRetrieved = true;
			}
		}
		// This check is reached both after a failed request and when offline, so any path that did
		// not parse a reply falls back to NoInternet.
		if(!isRetrieved) {
			NoInternet();
		}
	}

}
