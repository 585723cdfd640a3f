/*
 * Basketball projectile. Its lifetime only runs after the first bounce, it tells GameManager that
 * objects are moving while it is fast, and it is destroyed when its lifetime runs out, when it
 * reaches its bounce limit, or when it enters a wall trigger.
 */
using UnityEngine;

public class Basketball : Projectile {
	// Update is called once per frame
	void  Update () 
	{
		if(mBounces>0)
			maxLifetime -= Time.deltaTime;
		
		if(maxLifetime <= 0)
		{
			destroyball();
		}
		// 0.7 is compared with the squared speed, so the threshold is a speed of about 0.84.
		if(base.mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;	
		}
	}
	
	public override void OnCollisionEnter(Collision collision) 
	{
		if(bounceSound != null)
		{
        	AudioSource.PlayClipAtPoint(bounceSound, transform.position, 1);	
		}
		mBounces++;

		if(mBounces >= bouncesBeforeDestroying)
		{
			destroyball();
		}
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "snow")
		{
			Destroy(collider.gameObject);
			base.rigidbody.velocity = base.rigidbody.velocity*0.4f;
			mBounces++;
			Camera.mainCamera.GetComponent<ParticleTrail>().IsActive = false;
		}
		
		else if (collider.gameObject.tag == "wall")
		{
			Destroy(base.gameObject);
		}
	}		
}
