/*
 * Slides this object from initPosition to finalPosition over lerpTime seconds once openDisplay is
 * called, then holds it there.
 */
using UnityEngine;

public class RankingDropDown : MonoBehaviour 
{
	private const float lerpTime    = 1;
	private float 		lerpTimer;

	public  Vector3 	finalPosition	= new Vector3(-0.9250757f, 2.889506f, 14);
	public  Vector3 	initPosition    = new Vector3(-0.9250757f, 3.1f, 14);
	
	private bool 		showGUI			= false;
	private Transform 	subTransform 	= null;
    
	// Use this for initialization
	void Awake() 
	{
		subTransform = transform;
		subTransform.localPosition = initPosition;
	}
	
	void Update()
	{
		if(showGUI)
		{
			// lerpTimer goes from 0 to 1 over one second; at 0.5 s the object is halfway there.
			lerpTimer = Mathf.Clamp01(lerpTimer + Time.deltaTime/lerpTime);
			subTransform.localPosition = Vector3.Lerp(initPosition, finalPosition, lerpTimer);
		}
	}
		
	public void openDisplay()
	{
		showGUI = true;
	}
}
