using UnityEngine;

public class VolleyBallBounce : Projectile 
{	
    private 	bool        spiked             = false;
	private 	bool		placeDot		   = false;
    public 	    float       spikeStrength      = 30;
    public 	    float       sliceStrength      = 30;
	public     Transform       specialAbilityPrefab       = null;
	public     AudioClip       onClickSound               = null;
	public     GameObject      ActiveGuide;
	
	
	void  Update () 
	{
		maxLifetime -= Time.deltaTime;
		
		// if the object has exceeded its life time, delete the object
		if(maxLifetime <= 0)
		{
			destroyball();
		}	
		// The flag is set by a click later in Update, so the dot lands one frame after the spike.
		if(placeDot)
		{
			Camera.mainCamera.GetComponent<ParticleTrail>().AddDot(mTransform.position);
			placeDot = false;
		}
		if(base.mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;		
		}
		// if the object hasn't spiked yet, and we click on it, then trigger a spike
		if (!spiked && Input.GetMouseButtonDown(0) && !GameManager.Instance.InputManager.IsShellReady())
		{
			spiked = true;
			ActiveGuide.active = false;
			mRigidbody.velocity = Vector3.zero;
			mRigidbody.AddForce(-Vector3.up * spikeStrength, ForceMode.Impulse);
			mRigidbody.AddForce(Vector3.right * sliceStrength, ForceMode.Impulse);			
			Instantiate(specialAbilityPrefab, mTransform.position, Quaternion.identity);
			if(onClickSound != null)
			{
				AudioSource.PlayClipAtPoint(onClickSound, mTransform.position);
			}
			
			placeDot = true;
						
		}

	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		// play the bounce sound
		ActiveGuide.active = false;
		if(bounceSound != null)
		{
        	AudioSource.PlayClipAtPoint(bounceSound, transform.position, 1);	
		}
		string name = collision.collider.gameObject.name;
		if(name == "SNOWMAN_BASE" || name == "SNOWMAN_HEAD" || name == "SNOWMAN_MID")
		{
			collision.transform.parent.gameObject.GetComponent<EnableHatGravity>().EnableGravity();
		}
		// Any collision uses up the spike, even if the player never clicked.
		spiked = true;		
		mBounces++;

		// if the object is colliding after its bounce time, destroy it
		if(mBounces >= bouncesBeforeDestroying)
		{
			destroyball();			
		}
	}	
}
