/*
 * Runs the level-select screen, with levels laid out four per page. Each area is enabled if it is
 * the first or has a saved score, and it shows its local score and shields. The screen opens on
 * the page of the last played level and scrolls on arrow calls or horizontal drags. It fetches top
 * scores and ranks by posting every local score to a web service, and falls back to placeholder
 * text on failure. ScrollToCurrentPage clamps the page, updates the arrows and indicators, and
 * moves every area.
 */
using UnityEngine;
using System.Collections;

public class levelSelectManager : MonoBehaviour
{
    public GameObject[] areas;
    public string[] levels;
    public GameObject[] indicators;
    public bool isRetrieved;
    public int currentPage;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public bool duringSwipe;
    public AudioClip swipe;
    private bool firsttime = true;
    private float mSingleClickTimer;
	private string url = "http://scores.example/grumpysnowmen/topscores2.php";
	
	void Start ()
	{
		for (int i=0; i<areas.Length; i++)
		{
			// GetInt returns 0 for a missing key, so unplayed levels show a score of 0.
			int areaScore = PlayerPrefs.GetInt(levels[i]);
			// A level is enabled once any score key exists for it. The first level is always
			// enabled.
			if (i == 0 || PlayerPrefs.HasKey(levels[i]))
			{
				areas[i].GetComponent<SelectLevelManager>().EnableLevel();
			}
			else
			{
				areas[i].GetComponent<SelectLevelManager>().DisableLevel();
			}
			SetHighScore(areas[i],areaScore);
		}
		int lastPlayed = 0;
		if (PlayerPrefs.HasKey("LastPlayed"))
		{
			lastPlayed = PlayerPrefs.GetInt("LastPlayed");
		}
		// Integer division maps a level index to its page, so LastPlayed 9 opens page 2.
		currentPage = lastPlayed/4;
		ScrollToCurrentPage();
		StartCoroutine(GetTopScores());
	}
	
	void Update ()
	{
        float moveStrength = 0;
        if (Input.GetMouseButton(0))
        {
            mSingleClickTimer += Time.deltaTime;
            // Dividing by the screen width scales the drag to an 800-pixel screen. A leftward drag
            // gives positive strength, which moves to the next page.
            moveStrength = Mathf.Clamp(-Input.GetAxis("Mouse X") * (800f/Screen.width), -1f, 1f);
        }
        // The held time builds up across presses and is only checked once it passes half a second,
        // and only that frame's movement is used.
        if (mSingleClickTimer > .5f)
        {
            Debug.Log("moveStrength " + moveStrength);
            mSingleClickTimer = 0;
            if (moveStrength > 0.5f)
            {
                ScrollSelect(1);
            }
            else if (moveStrength < -0.5f)
            {
                ScrollSelect(-1);
            }
        }
	}
    
	public void ScrollSelect (int direction)
    {
		int tempPage = currentPage+direction;
		if (tempPage <= 0)
		{
			tempPage = 0;
		}
		// Only whole groups of four count as pages, so 24 areas give a last page of 5.
		int maxPage = (areas.Length/4)-1;
		if (tempPage >= maxPage)
		{
			tempPage = maxPage;
		}
		// The swipe sound and relayout happen only when the page actually changes.
		if (tempPage != currentPage)
		{
			currentPage = tempPage;
	        AudioSource.PlayClipAtPoint(swipe, transform.position, 0.1f);
			ScrollToCurrentPage();
		}
	}
	
	public void ScrollToCurrentPage ()
	{
		if (currentPage <= 0)
		{
			currentPage = 0;
			leftArrow.active = false;
		}
		else
		{
			leftArrow.active = true;
		}
		int maxPage = (areas.Length/4)-1;
		if (currentPage >= maxPage)
		{
			currentPage = maxPage;
			rightArrow.active = false;
		}
		else
		{
			rightArrow.active = true;
		}
		Debug.Log("scroll to page "+currentPage);
		for (int i=0; i<indicators.Length; i++)
		{
			if (i == currentPage)
			{
				indicators[i].GetComponent<LevelSelectIndicators>().turnOn();
			}
			else
			{
				indicators[i].GetComponent<LevelSelectIndicators>().turnOff();
			}
		}	
		int tempScroll = 0;
		float scrollOffset = 0;
		for (int i=0; i<areas.Length; i++)
		{
			// Each area's offset is the negated distance between its page and the current page: on
			// page 1, areas 0 to 3 get +1 and areas 8 to 11 get -1.
			tempScroll = (i/4) - currentPage;
			scrollOffset = -1f*tempScroll;
			// firsttime is true only for the first layout after Start.
			areas[i].GetComponent<SelectLevelManager>().movePosition(scrollOffset,firsttime);
		}
		firsttime = false;
	}
	
	public void SetHighScore (GameObject area, int score)
	{
		EnableShields tempShields = area.GetComponent<EnableShields>();
		// The shield count is the score's whole ten-thousands, so 23500 gives 2.
		tempShields.HighScoreShields(score/10000);
		tempShields.HighScoreValue(score);
	}
	
	public void SetTopHighScore (GameObject area, string score, string rank)
	{
		EnableShields tempShields = area.GetComponent<EnableShields>();
		tempShields.TopHighScoreValue(score,rank);
		area.GetComponent<SelectLevelManager>().ScoresLoaded();
		// DontRequireReceiver lets objects without an openDisplay method ignore the message.
		area.BroadcastMessage("openDisplay",SendMessageOptions.DontRequireReceiver);
	}
	
	public void NoInternet ()
	{
		// This loops over levels but indexes areas, so the two arrays must be the same length.
		for (int i=0; i<levels.Length; i++)
		{
			SetTopHighScore(areas[i],"Not available","Not available");
		}
	}
	
	private IEnumerator GetTopScores ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable )
		{
			WWWForm form = new WWWForm();
			// The post carries a comma-joined list of level names plus one field per level holding
			// its saved score, which is 0 if the level is unplayed.
			form.AddField("levels", string.Join(",",levels));
			foreach (string level in levels)
			{
				form.AddField(level, PlayerPrefs.GetInt(level).ToString());
			}
			WWW www = new WWW(url,form);
			yield return www;
			if (www.error != null)
			{
				Debug.Log("www error "+www.error);
			}
			else
			{
				// The reply is read as one line per level, in order, with a tab between score and
				// rank. Missing lines become "Not available".
				string[] scores = www.text.Split('\n');
				for (int i=0; i<levels.Length; i++)
				{
					string[] values = (i < scores.Length ? scores[i] : "Not available").Split('\t');
					// A level with no local score shows the top score but "Not Ranked" instead of
					// a rank.
					if (PlayerPrefs.GetInt(levels[i]) == 0)
					{
						SetTopHighScore(areas[i],values[0],"Not Ranked");
					}
					else
					SetTopHighScore(areas[i],values[0],values.Length > 1 ? values[1] : "Not available");
				}
				isRetrieved = true;
			}
		}
		// Reached when offline or after a request error, so every area still gets placeholder
		// text.
		if (!isRetrieved)
		{
			NoInternet();
		}
	}
	
}
