/*
 * Base class for thrown balls. LaunchProjectile pushes the rigidbody with a scaled force and
 * torque. Each collision or snow trigger counts as a bounce, and destroyball runs once the count
 * reaches bouncesBeforeDestroying, or when a subclass calls it, for example when its lifetime runs
 * out. Start caches mRigidbody and mTransform, which subclasses read.
 */
using UnityEngine;

public class Projectile : MonoBehaviour 
{
	public     AudioClip       bounceSound                = null;
	public     AudioClip       destroySound               = null;
	public     Transform       destroyPrefab              = null;
	public 	   float           destroyVol	              = 1f;
	public     bool            hasSpecialAbility          = false;
	protected  int             mBounces                   = 0;
	public     float           maxLifetime		          = 13f;
	public     int             bouncesBeforeDestroying    = 10;
	public     float	           launchForceMagnitude       = 800f;
	public     float           launchTorqueMagnitude      = 0f;	
	public     Vector3         launchTorque               = Vector3.zero;
	
	// allow instances to access rigidbody
	protected     Rigidbody     mRigidbody      = null;	
	protected     Transform     mTransform      = null;	
		
	// Use this for initialization
	void Start () 
	{		
		mTransform = transform;
		mRigidbody = GetComponent<Rigidbody>();
	}
	
	/// <summary>
	/// Fetches the rigidbody itself if it is called before Start has run, such as on the frame the
	/// projectile is spawned.
	/// </summary>
	public void LaunchProjectile(Vector3 direction)
	{
		// make sure the rigidbody is not null
		if(mRigidbody == null)
		{
			mRigidbody = GetComponent<Rigidbody>();
		}
		mRigidbody.AddForce(direction*launchForceMagnitude);
		// The torque is launchTorque times launchTorqueMagnitude; the magnitude defaults to 0, so
		// no torque is added unless it is set.
		mRigidbody.AddTorque(launchTorque*launchTorqueMagnitude);
	}	
	
	public void destroyball()
	{	
		if(destroyPrefab != null)			
		{
			Instantiate(destroyPrefab, transform.position, transform.rotation);
		}
		
		if(destroySound != null)
		{
			AudioSource.PlayClipAtPoint(destroySound, transform.position, destroyVol);
		}		
		// Disabling the component stops Update, so the lifetime checks cannot call destroyball
		// again during the 0.1 s delay.
		enabled = false;
		Destroy(gameObject, 0.1f);
	}

	public virtual void OnCollisionEnter(Collision collision) 
	{
		// play the bounce sound
		if(bounceSound != null)
		{
        	AudioSource.PlayClipAtPoint(bounceSound, transform.position, 1);	
		}
		mBounces++;
		string name = collision.collider.gameObject.name;
		// A hit on one of these three named parts calls EnableGravity on the EnableHatGravity
		// component of that part's parent.
		if(name == "SNOWMAN_BASE" || name == "SNOWMAN_HEAD" || name == "SNOWMAN_MID")
		{
			collision.transform.parent.gameObject.GetComponent<EnableHatGravity>().EnableGravity();
		}
		if(mBounces >= bouncesBeforeDestroying)
		{
			destroyball();
		}
	}
	
	public virtual void OnTriggerEnter(Collider collider)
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
		
		if(mBounces >= bouncesBeforeDestroying)
		{
			destroyball();
		}
	}	
}
