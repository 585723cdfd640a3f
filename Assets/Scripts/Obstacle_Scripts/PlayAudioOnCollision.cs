/*
 * Plays impactSound at the object when a collision's summed impact force is large enough, and logs
 * every impact.
 */
using UnityEngine;

public class PlayAudioOnCollision : MonoBehaviour 
{
	public 	AudioClip 	impactSound		 		   = null;
	private Transform 	mTransform					   = null;
	private Rigidbody 	mRigidbody					   = null;
	public  float		minImpactForceForSound			= 80f;
	
  	void Start()
	{
		mTransform = transform;
		mRigidbody = rigidbody;	
	}
	
	void OnCollisionEnter(Collision collision)
	{		
		Debug.Log("Impact force: "+collision.impactForceSum + " | magnitude: "+collision.impactForceSum.sqrMagnitude);
		
  		if(impactSound != null)
		{
			// The threshold applies to the squared magnitude, so 80 means a force of about 8.9.
			if(collision.impactForceSum.sqrMagnitude > minImpactForceForSound)
			{
				AudioSource.PlayClipAtPoint(impactSound, mTransform.position, 1);					
			}
		}
	}
}
