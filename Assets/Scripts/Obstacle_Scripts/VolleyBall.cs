using UnityEngine;

public class VolleyBall : Projectile 
{	
    private 	bool        spiked             = false;
    public 	    float       spikeStrength      = 30;
    public 	    float       sliceStrength      = 30;
    public      float       explosionForce     = 1000;
    public      float       explosionRadius    = 100;
	
	
	void  Update () 
	{
		maxLifetime -= Time.deltaTime;
		
		// if the object has exceeded its life time, delete the object
		if(maxLifetime <= 0)
		{
			destroyball();
		}	
		// if the object hasn't spiked yet, and we click on it, then trigger a spike
		if (!spiked && Input.GetMouseButtonDown(0))
		{
			spiked = true;
			// The velocity is cleared first, so the result is always the same down-and-right
			// impulse pair.
			mRigidbody.velocity = Vector3.zero;
			mRigidbody.AddForce(-Vector3.up * spikeStrength, ForceMode.Impulse);
			mRigidbody.AddForce(Vector3.right * sliceStrength, ForceMode.Impulse);
		}

	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		// play the bounce sound
		if(bounceSound != null)
		{
        	AudioSource.PlayClipAtPoint(bounceSound, transform.position, 1);	
		}
		
		string name = collision.collider.gameObject.name;
		// Each of these parts needs a parent carrying EnableHatGravity.
		if(name == "SNOWMAN_BASE" || name == "SNOWMAN_HEAD" || name == "SNOWMAN_MID")
		{
			collision.transform.parent.gameObject.GetComponent<EnableHatGravity>().EnableGravity();
		}
		
		// if the object is colliding for the first time, and has spiked, destroy it
		if(mBounces == 0 && spiked)
		{
			DestroyBall();
		}
		// Any collision also uses up the spike, so clicking after the first contact does nothing.
		spiked = true;
		
		mBounces++;

		// if the object is colliding after its bounce time, destroy it
		if(mBounces >= bouncesBeforeDestroying)
		{
			destroyball();			
		}
	}
	public void DestroyBall()
	{			
		// Every rigidbody whose collider overlaps the sphere is pushed, including this ball's own,
		// and the push falls off with distance from the centre.
		Collider[] nearColliders = Physics.OverlapSphere (mTransform.position, explosionRadius);
		foreach (Collider nearObject in nearColliders)
		{
	        if (nearObject.rigidbody) 
			{
	            nearObject.rigidbody.AddExplosionForce(explosionForce, mTransform.position, explosionRadius);	
	        }
	    }
		
        
		if(destroyPrefab != null)			
		{
			Instantiate(destroyPrefab, transform.position, transform.rotation);
		}
		
		if(destroySound != null)
		{
			AudioSource.PlayClipAtPoint(destroySound, transform.position, 1);
		}
		Destroy(gameObject);				
	}
}
