/*
 * A thrown ball built on Projectile's rigidbody, lifetime, bounce and effect fields. Each frame it
 * counts down its lifetime. On the first left click it spikes: velocity is zeroed, an instant
 * downward and rightward velocity change is applied, and the guide is hidden. Collisions play a
 * bounce sound, enable gravity on the EnableHatGravity of a hit snowman part's parent, and count
 * bounces. Snow triggers slow it down. DestroyBall pushes nearby rigidbodies outward, then spawns
 * effects and removes the ball.
 */
using UnityEngine;

public class TennisBall : Projectile
{
    private bool spiked;
    public GameObject activeGuide;
    public float spikeStrength = 30f;
    public float sliceStrength = 30f;
    public float explosionForce = 1000f;  
	public float explosionRadius = 100f;
	    
    void Update ()
    {
        maxLifetime -= Time.deltaTime;
        if (maxLifetime <= 0)
        {
            destroyball();
        }
        
        if (!spiked && Input.GetMouseButtonDown(0))
        {
            // spiked is never cleared, so each ball can spike only once.
            spiked = true;
            mRigidbody.velocity = Vector3.zero;
            // VelocityChange ignores mass, so with the defaults the new velocity is exactly (30,
            // -30, 0).
            mRigidbody.AddForce(-Vector3.up * spikeStrength,ForceMode.VelocityChange);
            mRigidbody.AddForce (Vector3.right * sliceStrength,ForceMode.VelocityChange);
            activeGuide.SetActive(false);
        }
        if (mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;
		}
    }
    public override void OnCollisionEnter(Collision collision)
    {
        if (bounceSound != null)
        {
            AudioSource.PlayClipAtPoint(bounceSound, transform.position);
        }
        string collisionName = collision.collider.gameObject.name;
        if (collisionName == "SNOWMAN_BASE" || collisionName == "SNOWMAN_HEAD" || collisionName == "SNOWMAN_MID"  )
        {
        	collision.transform.parent.gameObject.GetComponent<EnableHatGravity>().EnableGravity();
        }
        mBounces++;
        if (mBounces >= bouncesBeforeDestroying)
        {
            destroyball();
        }
    }
    
	public override void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "snow")
		{
			// Each snow trigger keeps 40% of the speed, so 10 m/s becomes 4 m/s, and it also
			// counts as a bounce.
			rigidbody.velocity = rigidbody.velocity * 0.4f;
			mBounces++;
		}
        if (mBounces >= bouncesBeforeDestroying)
        {
            destroyball();
        }
	}
    
    public void DestroyBall ()
    {
    	// Gathers every collider within explosionRadius of the ball's centre. AddExplosionForce
    	// then weakens with distance from that centre.
    	Collider[] colliders = Physics.OverlapSphere(mTransform.position, explosionRadius);
         
        foreach (Collider hit in colliders)
        {
        	// Colliders with no attached rigidbody get no push.
        	if (hit.rigidbody)
        	hit.rigidbody.AddExplosionForce(explosionForce, mTransform.position, explosionRadius);
        }
        
    	if (destroyPrefab != null)
        {
            Instantiate(destroyPrefab, transform.position, transform.rotation);
        }
        if (destroySound != null)
        {
            AudioSource.PlayClipAtPoint(destroySound, transform.position);
        }
        Destroy(gameObject);
    }
}
