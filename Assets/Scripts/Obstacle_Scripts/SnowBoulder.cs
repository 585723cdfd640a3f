/*
 * Reports movement to GameManager while the squared speed is above minThresholdToReport. It
 * destroys the boulder once its moving time, summed across separate movements, uses up
 * destroyAfterSecondsMoving.
 */
using UnityEngine;

public class SnowBoulder : MonoBehaviour 
{
	private Rigidbody mRigidbody = null;
	public  float minThresholdToReport = 0.6f;
	public  float destroyAfterSecondsMoving = 8.0f;
	
	// Use this for initialization
	void Start () 
	{
		mRigidbody = rigidbody;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mRigidbody.velocity.sqrMagnitude > minThresholdToReport)
		{
			GameManager.Instance.ObjectsAreMoving = true;	
			destroyAfterSecondsMoving -= Time.deltaTime;
			if(destroyAfterSecondsMoving <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
