/*
 * Makes a structure piece breakable by a hard impact or by force that builds up over calls. A
 * collision breaks the piece when it hits an object named SNOWMAN_HEAD (while headDestroys is set)
 * or when its impact force reaches forceLimit. Breaking adds breakScore, disables the collider,
 * plays the hit sound and effects, and destroys the object. A hit that does not break the piece,
 * from anything whose tag begins with ball, adds bounceScore instead. ApplyForce runs the same
 * break sequence.
 */
using UnityEngine;

public class PieceBreakApart : MonoBehaviour 
{
	public AudioClip 			hitSound;
	public Transform 			hitEffectParticle;
	public Transform 			explosionPrefab;
	public AudioOneShot 		AudioShot;
	//***Addition for mobile FX
	public Transform			mobileExplosionPrefab;
	
	public float 				hitVol 				= 1.0f;
	public bool 				headDestroys 		= true;
	
	/// <summary>
	/// OnCollisionEnter overwrites this value with each impact, while ApplyForce adds to it.
	/// Example with forceLimit 2: ApplyForce(1.2) gives 1.2, a collision of 0.5 resets it to 0.5,
	/// and another ApplyForce(1.2) reaches only 1.7, so the piece holds.
	/// </summary>
	private float 				mForceReceived;
	public float 				forceLimit 			= 2.0f;
	private Rigidbody 			mRigidbody;
	
	public int 					breakScore 			= 100;
	public int 					bounceScore 		= 5;
	
	public float ForceReceived
	{
		get { return mForceReceived; }
		set { mForceReceived = value; }
	}
	
	// Use this for initialization
	void Start () 
	{
		mRigidbody = GetComponent<Rigidbody>();
	}

	void Update () 
	{
		// The threshold applies to squared speed, so 0.4 corresponds to about 0.63 units per
		// second.
		if (mRigidbody.velocity.sqrMagnitude > 0.4f)
        {
            GameManager.Instance.ObjectsAreMoving = true;
        }
	}
	
	
	void OnCollisionEnter (Collision collision)
	{
		mForceReceived = collision.impactForceSum.magnitude;
		string name = collision.collider.gameObject.name;
		//if it hits the head it breaks
		if((headDestroys && name == "SNOWMAN_HEAD") || (mForceReceived >= forceLimit)){
			GameManager.Instance.AddToScore(breakScore, collision.contacts[0].point);
            // The collider is disabled at once because Destroy only takes effect at the end of the
            // frame.
            collider.enabled = false;
			if (hitSound != null)
			{
				// The sound goes through a new AudioOneShot object loaded from Resources rather
				// than through this piece, which is about to be destroyed.
				GameObject gameObj 	= Instantiate(Resources.Load("AudioOneShot")) as GameObject;
				AudioOneShot sound	= gameObj.GetComponent<AudioOneShot>();
				sound.PlayIt(hitSound, hitVol, 0.4f);
			}
			
			if (hitEffectParticle != null)
			{
				Instantiate (hitEffectParticle, transform.position, transform.rotation);
			}
			if (explosionPrefab != null)
			{
				//***Addition for android optimizations
				#region MobileFX
				if(mobileExplosionPrefab != null)
				{
					// The mobile explosion replaces the normal one whenever it is assigned, but
					// only when explosionPrefab is also set.
					Instantiate (mobileExplosionPrefab, transform.position, transform.rotation);
				}
				else
				{
					Instantiate (explosionPrefab, transform.position, transform.rotation);
				}
				#endregion
			}
			Destroy(gameObject);
		}
		else if(collision.collider.gameObject.tag.StartsWith("ball")){
			// This branch runs only for hits that did not break the piece.
			GameManager.Instance.AddToScore(bounceScore, collision.contacts[0].point);
		}
		
	}
	
	// This is used for the lasers
	public void ApplyForce(float force) {
		mForceReceived += force;
		if (mForceReceived >= forceLimit)
		{
			GameManager.Instance.AddToScore(breakScore,  transform.position);
            collider.enabled = false;
			if (hitSound != null)
			{
				GameObject gameObj 	= Instantiate(Resources.Load("AudioOneShot")) as GameObject;
				AudioOneShot sound	= gameObj.GetComponent<AudioOneShot>();
				sound.PlayIt(hitSound, hitVol, 0.4f);
			}
			
			if (hitEffectParticle != null)
			{
				Instantiate (hitEffectParticle, transform.position, transform.rotation);
			}
			if (explosionPrefab != null)
			{
				//***Addition for android optimizations
				#region MobileFX
				if(mobileExplosionPrefab != null)
				{
					Instantiate (mobileExplosionPrefab, transform.position, transform.rotation);
				}
				else
				{
					Instantiate (explosionPrefab, transform.position, transform.rotation);
				}
				#endregion
			}
			
			Destroy(gameObject);
		}
	}
}
