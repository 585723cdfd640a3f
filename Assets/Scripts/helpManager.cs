/*
 * Pages through help panels, one panel per page index, with separate panel sets for mobile and for
 * other platforms. On enable it picks a starting page and a last page from the loaded scene name,
 * so later levels open on their newest page. ScrollToCurrentPage clamps the page, toggles the
 * arrows and shows only the matching panel. nextArea and prevArea move one page and rely on that
 * clamping.
 */
using UnityEngine;

public class helpManager : MonoBehaviour
{
	public GameObject[] areasIOS;
	public GameObject[] areasPC;
	
	public int currentPage;
	private int maxPages;
	
	public GameObject leftArrow;
	public GameObject rightArrow;
	public CloseHelpButton helpClose;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnEnable ()
	{
		currentPage = 0;
		// These defaults cover Level_1 and any scene not listed: start on page 0, with page 2 as
		// the last page.
		maxPages = 2;
		switch (Application.loadedLevelName)
		{
			case "Level_1" :
				currentPage = 0;
				break;
			
			case "Level_2" :
			case "Level_3" :
			case "Level_4" :
			case "Level_5" :
			case "Level_6" :
			case "Level_7" :
			case "Level_8" :
				// Each group opens on its own page and stops forward paging there, so Level_10
				// opens on page 4 with the right arrow hidden.
				currentPage = 3;
				maxPages = 3;
				break;
				
			case "Level_9" :
			case "Level_10" :
			case "Level_11" :
				currentPage = 4;
				maxPages = 4;
				break;
			
			case "Level_12" :
			case "Level_13" :
				currentPage = 5;
				maxPages = 5;
				break;

			case "Level_14" :
			case "Level_15" :
			case "Level_16" :
			case "Level_17" :
				currentPage = 6;
				maxPages = 6;
				break;

			case "Level_18" :
			case "Level_19" :
			case "Level_20" :
				currentPage = 7;
				maxPages = 7;
				break;

			case "Level_21" :
			case "Level_22" :
			case "Level_23" :
			case "Level_24" :
				currentPage = 8;
				maxPages = 8;
				break;
		}
		
		ScrollToCurrentPage();
	}
	
	public void ScrollToCurrentPage()
	{
		Debug.Log("Help "+currentPage);
		// Because clamping happens here, callers can step past either end and be pulled back.
		if (currentPage <= 0)
		{
			currentPage = 0;
			leftArrow.SetActive(false);
		}
		else
		{
			leftArrow.SetActive(true);
		}
		if (currentPage >= maxPages)
		{
			currentPage = maxPages;
			rightArrow.SetActive(false);
		}
		else
		{
			rightArrow.SetActive(true);
		}

print("is mobile platform before");
		if (Application.isMobilePlatform)
		{
print("is mobile platform after");
			// If the page index is beyond the array, every panel in the set stays hidden.
			for (int i=0; i<areasIOS.Length; i++)
			{
				if (currentPage == i)
				{
					areasIOS[i].SetActive(true);
				}
				else
				{
					areasIOS[i].SetActive(false);
				}
			}
			// The other platform's panels are always hidden, so only one set is ever visible.
			for (int i=0; i<areasPC.Length; i++)
			{
				areasPC[i].SetActive(false);
			}
		}
		else
		{
			for (int i=0; i<areasPC.Length; i++)
			{
				if (currentPage == i)
				{
					areasPC[i].SetActive(true);
				}
				else
				{
					areasPC[i].SetActive(false);
				}
			}
			for (int i=0; i<areasIOS.Length; i++)
			{
				areasIOS[i].SetActive(false);
			}
		}
	}
	
	public void nextArea()
	{
		currentPage++;
		ScrollToCurrentPage();
	}
	
	public void prevArea()
	{
		currentPage--;
		ScrollToCurrentPage();
	}
}
