using UnityEngine;

public class TestCheckVelocity : MonoBehaviour 
{
	private Rigidbody mRigidbody		= null;
	
	void Start () 
	{
		mRigidbody = rigidbody;	
	}
	
	// Update is called once per frame
	void  Update () 
	{
		// Logs the velocity on every frame, for checking speeds while tuning.
		Debug.Log("ball velocity: " + mRigidbody.velocity);
	}
}
