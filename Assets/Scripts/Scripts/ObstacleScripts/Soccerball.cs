/*
 * Soccer ball projectile that explodes when clicked before any collision. The click stops the
 * ball, drops a trail dot, and spawns the click prefab and sound. DestroyBall then pushes nearby
 * rigidbodies outward, gives PieceBreakApart pieces a force that shrinks with distance, and
 * destroys the ball. Any collision ends the click window and falls through to the base bounce
 * handling.
 */
using UnityEngine;

public class Soccerball : Projectile 
{
	public     Transform       onClickPrefab              = null;
	public     AudioClip       onClickSound               = null;
	public     GameObject      ActiveGuide;
	
	private    bool            mSpiked                    = false;
	public     float	       exploVol                   = 0.7f;
    public     float           explosionForce             = 1000;
    public     float           explosionRadius            = 10;
	
	void  Update () 
	{
		maxLifetime -= Time.deltaTime;
		
		if(maxLifetime <= 0)
		{
			destroyball();
		}
		
		if(base.mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;
		}
		
		// The click need not land on the ball: any left-button press while not yet spiked sets off
		// the explosion.
		if (!mSpiked && Input.GetMouseButtonDown(0))
		{
			mSpiked = true;
			ActiveGuide.active = false;
			mRigidbody.velocity = Vector3.zero;
            Camera.mainCamera.GetComponent<ParticleTrail>().AddDot(mTransform.position);
			if(onClickPrefab != null)
			{
				Instantiate(onClickPrefab, mTransform.position, Quaternion.identity);
			}
			
			if(onClickSound != null)
			{
				AudioSource.PlayClipAtPoint(onClickSound, mTransform.position, exploVol);
			}
			DestroyBall();
		}
	}	
	
	public override void OnCollisionEnter(Collision collision)
	{
		ActiveGuide.active = false;
		mSpiked = true;
		base.OnCollisionEnter(collision);
	}
	
	public void DestroyBall()
	{			
		Collider[] nearColliders = Physics.OverlapSphere (mTransform.position, explosionRadius);
        foreach (Collider nearObject in nearColliders) 
		{
            if (nearObject.rigidbody) 
			{
                nearObject.rigidbody.AddExplosionForce(explosionForce, mTransform.position, explosionRadius, 0.0f, ForceMode.Force);    
                PieceBreakApart breakApartPiece = nearObject.GetComponent<PieceBreakApart>();
 
                if (breakApartPiece != null) 
				{
                    Vector3 inverseProjectileForce = nearObject.transform.position - mTransform.position;
                    // This value is the radius squared minus the squared distance. With a radius
                    // of 10, a piece 6 away gets (100 - 36) / 2 = 32.
                    float distance                 = explosionRadius*explosionRadius - inverseProjectileForce.sqrMagnitude;
 
                    float scale = distance/2;
                    breakApartPiece.ApplyForce(scale);
	            }
            }
        }
		
		if(destroyPrefab != null)			
		{
			Instantiate(destroyPrefab, transform.position, transform.rotation);
		}
		
		if(destroySound != null)
		{
			AudioSource.PlayClipAtPoint(destroySound, transform.position, 1f);
		}
		// The ball is destroyed at once, unlike destroyball's 0.1 s delay.
		Destroy(gameObject);				
	}

}
