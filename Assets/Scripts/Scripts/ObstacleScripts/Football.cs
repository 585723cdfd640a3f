/*
 * Football projectile that points its up axis against its velocity until the first bounce. After
 * that it freezes its spin animation and starts its lifetime countdown.
 */
using UnityEngine;

public class Football : Projectile 
{
	// Update is called once per frame
	void  Update () 
	{
		if(mBounces > 0)
		{
			maxLifetime -= Time.deltaTime;			
			mTransform.GetComponentInChildren<Animation>()["FOOTBALL_SPIN"].speed = 0;
		}
		
		if(maxLifetime <= 0)
		{
			destroyball();
		}
		
		if(base.mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;	
		}
		
		if(mBounces==0)
		{
			mTransform.up = -mRigidbody.velocity.normalized;
		}
	}
}
