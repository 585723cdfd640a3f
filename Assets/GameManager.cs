/*
 * Runs one snowman level: it tracks the score and how many snowmen have been beheaded, and decides
 * when the level is won or lost. Hits from other scripts go through the static Instance into
 * SnowmanBeheaded or ProjectileHit, and then into AddToScore, which spawns a points popup and
 * refreshes the HUD. Once mGameEnded is set, Update waits for the end animation or a timeout and
 * shows the win or fail menu with shield icons. It then stores the local high score and posts the
 * result once through SaveMetrics, whose reply fills the top-score and rank labels.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Both level names are built in Awake from the loaded scene name; factLevel is the scene that
	/// LoadNextLevel opens.
	/// </summary>
	private string nextLevel;
	private string factLevel;
	public float victoryVol = 1.0f;
	public float endLoopVol = 1.0f;
	
	public GameObject popUpText;
	public Transform points_10000;
	public Transform points_7500;
	public Transform points_5000;
	public Transform points_500;
	public Transform points_100;
	public Transform points_25;
	
	public AudioClip VictorySound;
	public AudioClip endLoop;
	

	private UIManager ui;
	
	
	public int shieldPointValue = 10000;
	
	private string url = "http://metrics.example/metrics.php";
	private float gv = 3.0f;
	
	private int mScore;
	private int mNumberOfSnowmen;
	private int mSnowmenBeheaded;
	private bool mGameEnded;
	private bool EndAudioPlayed = false;
	private bool mObjectsAreMoving;
	private float mEndTime;
	private bool mMetricsSaved;
	
	
	
	
	
	private InputManager mInputManager;
	public bool isRetrieved;
	
	#region Singleton
	
	/// <summary>
	/// Awake overwrites this, so the latest GameManager to wake is the one the other scripts reach.
	/// </summary>
	private static GameManager instance = null;
	public static GameManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	#endregion
	
	#region Properties
	
	public int Score
	{
		get
		{
			return mScore;
		}
	}
	
	public int NumberOfSnowmen
	{
		get
		{
			return mNumberOfSnowmen;
		}
		set
		{
			mNumberOfSnowmen = value;
		}
	}
	
	public bool HaveWon
	{
		get
		{
			// This is also true when both counts are zero, so NumberOfSnowmen must be set before
			// mGameEnded can become true.
			return mNumberOfSnowmen == mSnowmenBeheaded;
		}
	}
	
	public bool GameEnded
	{
		get
		{
			return mGameEnded;
		}
		set
		{
			mGameEnded = value;
		}
	}
	
	public bool ObjectsAreMoving
	{
		get
		{
			return mObjectsAreMoving;
		}
		set
		{
			mObjectsAreMoving = value;
		}
	}
	
	public InputManager InputManager
	{
		get
		{
			return mInputManager;
		}
		set
		{
			mInputManager = value;
		}
	}

	#endregion
	void Awake () 
	{
		instance = this;
		// The scene name must have at least two '_'-separated parts, and the second part must be
		// an integer. For example, "Level_3" gives factLevel "Level_3_Fact" and nextLevel
		// "Level_4", and LastPlayed is set to 3. Any other form throws here.
		string[] currentLevel = Application.loadedLevelName.Split("_"[0]);
		factLevel = currentLevel[0] + "_" + currentLevel[1] + "_Fact";
		nextLevel = currentLevel[0] + "_" + (int.Parse(currentLevel[1]) + 1);
		
		PlayerPrefs.SetInt("LastPlayed",int.Parse(currentLevel[1]));
		
		
		ui = GameObject.Find("Level UI Canvas").GetComponent<UIManager>();
		
		
		
	}
	
	void Start () 
	{
		mScore = 0;
		ui.screenScoreText.text = "SCORE: 0";
		ui.screenHighScoreText.text = "HIGHSCORE: " + PlayerPrefs.GetInt(Application.loadedLevelName);
	}
		
	
	void Update () 
	{
		
		// Check to see if the level is over yet
		if (mGameEnded)
		{
			if (HaveWon)
			{
				// The win screen only starts timing after the input manager reports that the
				// camera has finished.
				if (mInputManager.CameraFinished)
				{
					mEndTime += Time.deltaTime;
					
					// EndAudioPlayed is set once the menu is built, so the win setup runs only
					// once.
					if (!EndAudioPlayed) 
					{
						
						// The menu appears when the end animation finishes, or 5 seconds after the
						// camera finished, whichever comes first.
						if (mInputManager.endAnimationDone() || mEndTime > 5.0f)
						{
								foreach (GameObject go in ui.UItoHide)
								{
									go.SetActive(false);
								}
							
							ui.winMenu.SetActive(true);
							ui.mask.SetActive(true);
							
							int curHighScore = PlayerPrefs.GetInt(Application.loadedLevelName);
							
							if(curHighScore < mScore)
							{
								PlayerPrefs.SetInt(Application.loadedLevelName,mScore);
								curHighScore = mScore;
							}
							
							// Integer division gives one shield per full shieldPointValue. For
							// example, 23000 / 10000 = 2. The checks below are not else-if, so 2
							// lights both shield 2 and shield 1.
							int shields = curHighScore / shieldPointValue;
							ui.winHighScoreText.text = curHighScore.ToString();
							
							if (shields >= 3)
							{
								ui.winShield3.SetActive(true);
							}
							
							if (shields >= 2)
							{
								ui.winShield2.SetActive(true);
							}
							
							if (shields >= 1)
							{
								ui.winShield1.SetActive(true);
							}
							
							// Adds a 0 entry for the next level's high score, but only if no entry
							// exists yet.
							if(!PlayerPrefs.HasKey(nextLevel))
							{
								PlayerPrefs.SetInt(nextLevel, 0);
							}
							
							// These shields come from this run's score, not the stored best, and
							// they drive the "new" icons.
							int shieldsCurrent = mScore / shieldPointValue;
							
							if (shieldsCurrent >= 3)
							{
								ui.winNewShield3.SetActive(true);
							}
							
							if (shieldsCurrent >= 2)
							{
								ui.winNewShield2.SetActive(true);
							}
							
							if (shieldsCurrent >= 1)
							{
								ui.winNewShield1.SetActive(true);
							}
							
							ui.winNewScoreText.text = mScore.ToString();
							
							if (audio != null)
							{
								audio.PlayOneShot(VictorySound, victoryVol);
							}
							EndAudioPlayed = true;
							StartCoroutine("PlayEndLoop");	
							
							// SaveMetrics sets mMetricsSaved at its start, which keeps later
							// frames from posting again.
							if(!mMetricsSaved)
							{
								Analytics.gua.sendEventHit("Level Victory",Application.loadedLevelName, null, -1);
								StartCoroutine(SaveMetrics(mScore, curHighScore));
							}
						}
					
					}
					
					
				}
			}
			else
			{
				// On a loss, the fail menu is built 4 seconds after the game ended.
				mEndTime += Time.deltaTime;
				mInputManager.AnimationManager.PlaySad();
				
				if (mEndTime > 4.0f)
				{
					foreach (GameObject go in ui.UItoHide)
					{
						go.SetActive(false);
					}
					
					ui.failMenu.SetActive(true);
					ui.mask.SetActive(true);
					
					int curHighScore = PlayerPrefs.GetInt(Application.loadedLevelName);
					ui.failHighScoreText.text = curHighScore.ToString();
					int shields = curHighScore / shieldPointValue;
					
					if (shields >= 3)
					{
						ui.loseShield3.SetActive(true);
					}
					
					if (shields >= 2)
					{
						ui.loseShield2.SetActive(true);
					}
					
					if (shields >= 1)
					{
						ui.loseShield1.SetActive(true);
					}
					
					
					if(!mMetricsSaved)
					{
						Analytics.gua.sendEventHit("Level Lost",Application.loadedLevelName, null, -1);
						// A loss is reported with a score of 0, together with the stored high
						// score.
						StartCoroutine(SaveMetrics(0, curHighScore));
					}
				}
			}
		}
	}
	
	IEnumerator PlayEndLoop()
	{
		// Waits for the victory clip to finish and then switches the audio source to the looping
		// end music.
		yield return new WaitForSeconds(VictorySound.length);
		if (audio != null)
		{
			audio.clip = endLoop;
			audio.loop = true;
			audio.volume = endLoopVol;
			audio.Play();
		}
	}
	
	public void LoadNextLevel()
	{
		Application.LoadLevel(factLevel);
	}
	
	public void SnowmanBeheaded(Vector3 worldSpaceHit)
	{
		// 5000 matches a popup case in AddToScore. The game ends when the beheaded count reaches
		// the set snowman count.
		Instance.AddToScore(5000, worldSpaceHit);
		mSnowmenBeheaded++;
		
		if(mNumberOfSnowmen == mSnowmenBeheaded)
		{
			mGameEnded = true;
		}
	}
	
	public void ProjectileHit(Vector3 worldSpaceHit)
	{
		Instance.AddToScore(25, worldSpaceHit);
	}
	
	/// <summary>
	/// Only the values listed in the switch spawn a popup; any other amount still changes the
	/// score, just with no popup. The popup is placed 5 units along negative z from the hit point.
	/// </summary>
	public void AddToScore(int points, Vector3 worldSpaceHit)
	{
		mScore += points;
		
		worldSpaceHit = worldSpaceHit + Vector3.forward * -5.0f;
		
		switch(points)
		{
			case 10000:
				Instantiate(points_10000, worldSpaceHit, points_10000.rotation);
				break;
			case 7500:
				Instantiate(points_7500, worldSpaceHit, points_7500.rotation);
				break;
			case 5000:
				Instantiate(points_5000, worldSpaceHit, points_5000.rotation);
				break;
			case 500:
				Instantiate(points_500, worldSpaceHit, points_500.rotation);
				break;
			case 100:
				Instantiate(points_100, worldSpaceHit, points_100.rotation);
				break;
			case 25:
				Instantiate(points_25, worldSpaceHit, points_25.rotation);
				break;
		}
		
		Instance.UpdateScoreText();
	}
	
	public void UpdateScoreText()
	{
		ui.screenScoreText.text = "SCORE: " + mScore.ToString();
	}
	
	public void SetTopHighScore(string score,string rank)
	{
		int rankValue;
		int scoreValue;
		// If the server reports rank 1 but this device's stored score for the level is higher than
		// the server's score, the rank is shown as "?".
		if (int.TryParse(rank, out rankValue) && rankValue == 1 && int.TryParse(score, out scoreValue) && PlayerPrefs.GetInt(Application.loadedLevelName) < scoreValue)
		{
			rank = "?";
		}
		ui.rankText.text = rank;
		ui.topHighScoreText.text = score;
	}
	
	IEnumerator SaveMetrics(int score, int highscore)
	{
		mMetricsSaved = true;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// The platform stays 0 for any runtime not listed below.
			int platform = 0;
			string did = "0";
			
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					platform = 1;
					break;
				case RuntimePlatform.OSXPlayer:
					platform = 2;
					break;
				case RuntimePlatform.WindowsPlayer:
					platform = 3;
					break;
				case RuntimePlatform.OSXWebPlayer:
					platform = 4;
					break;
				case RuntimePlatform.WindowsWebPlayer:
					platform = 5;
					break;
				case RuntimePlatform.Android:
					platform = 6;
					break;
			}
			
			if (PlayerPrefs.HasKey("did"))
			{
				did = PlayerPrefs.GetString("did");
			}
			
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				WWWForm form = new WWWForm();
				form.AddField("did", did);
				form.AddField("mb",  platform);
				form.AddField("lvl", Application.loadedLevelName);
				form.AddField("sc",  score.ToString());
				form.AddField("highscore", highscore.ToString());
				form.AddField("gv",  gv.ToString());
				
				WWW www = new WWW(url, form);
				yield return www;
				if (www.error != null)
				{
					Debug.Log("www error "+www.error);
				}
				else if (www.text.Split("\t"[0]).Length >= 3)
				{
					string[] values = www.text.Split("\t"[0]);
					if (!PlayerPrefs.HasKey("did"))
					{
						PlayerPrefs.SetString("did", values[0]);
					}
					Debug.Log(values[0]+" "+values[1]+" "+values[2]+" ");
					SetTopHighScore(values[1],values[2]);
					isRetrieved = true;
				}
			}
			
			// When there is no usable reply, the labels show "Not available". If the device is
			// offline, this step is skipped and the labels stay unchanged.
			if (!isRetrieved)
			{
				SetTopHighScore("Not available", "Not available");
			}
		}
	}
}
