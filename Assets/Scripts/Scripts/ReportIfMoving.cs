using UnityEngine;

public class ReportIfMoving : MonoBehaviour 
{
	private Rigidbody mRigidbody = null;
	public  float minThresholdToReport = 0.6f;
	

	
	// Use this for initialization
	void Start () 
	{
		mRigidbody = transform.rigidbody;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mRigidbody.velocity.sqrMagnitude > minThresholdToReport)
		{
			// This only ever sets the flag and never clears it.
			GameManager.Instance.ObjectsAreMoving = true;	
		}
	}
}
