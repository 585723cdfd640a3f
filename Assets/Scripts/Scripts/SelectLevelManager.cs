/*
 * Level entry that eases its x position toward startPosition.x minus an offset, switches between
 * its colour and black-and-white images, and loads levelToLoad only when it is enabled and at
 * rest.
 */
using UnityEngine;

public class SelectLevelManager : MonoBehaviour
{
	public GameObject 	LevelImageColor             = null;
	public GameObject 	LevelImageBW     		    = null;
	public GameObject 	ButtonArea			        = null;
	public bool 		isEnabled				    = false;
	public bool 		isLoaded				    = false;
	public bool	  		isMoving				    = false;
	public Vector3 		startPosition 				= Vector3.zero;
	public Vector3 		targetPosition 			    = Vector3.zero;
	public string       levelToLoad;
	public GameObject   LoadingDialog               = null;
	
	void Awake()
	{
		startPosition 	= transform.localPosition;
		targetPosition 	= transform.localPosition;		
	}
	
	void Update()
	{
		// Lerping by deltaTime*5 closes about 8% of the gap per frame at 60 fps (5/60), so the
		// motion eases out.
		float newPosX = Mathf.Lerp(transform.localPosition.x, targetPosition.x, Time.deltaTime*5);
		// isMoving stays true while x changes by any amount, and JumpToLevel refuses to load
		// during that time.
		if(Mathf.Abs(transform.localPosition.x - newPosX) > 0)
		{
			isMoving = true;
			transform.localPosition = new Vector3(newPosX, transform.localPosition.y, transform.localPosition.z);
		}
		else
		{
			isMoving = false;	
		}				
	}
	
	public void movePosition(float xval, bool jump)
	{
		// Offsets are measured from the Awake position, not the current one: an xval of 2 always
		// targets startPosition.x - 2. A jump skips the easing.
		targetPosition = new Vector3(startPosition.x - xval, startPosition.y, startPosition.z);
		if(jump)
		{
			transform.localPosition = targetPosition;			
		}
	}
	
	public void EnableLevel()
	{
		isEnabled = true;
		LevelImageColor.GetComponent<GUITexture>().enabled = true;
		LevelImageBW.active = false;
	}
	
	public void DisableLevel()
	{
		isEnabled = false;
		LevelImageColor.GetComponent<GUITexture>().enabled = false;
		LevelImageBW.active = true;
	}
	
	public void ScoresLoaded()
	{
		isLoaded = true;	
	}
	
	public void JumpToLevel()
	{
		if(isEnabled && !isMoving)
		{
			if(LoadingDialog != null)
			{
				LoadingDialog.SetActiveRecursively(true);
			}
			// Sets timeScale back to 1 so the loaded level does not inherit a paused or slowed
			// clock.
			Time.timeScale = 1;
			StopAllCoroutines();			
			Debug.Log("Load "+levelToLoad);
			Application.LoadLevel(levelToLoad);
		}
	}
}
