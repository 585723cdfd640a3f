/*
 * Hockey puck projectile that can be sliced once by a click. A click before the slice stops the
 * puck, fires an impulse along +X, spawns the ability prefab, and sets a flag. On the next frame
 * that flag drops a trail dot and hides the guide. Until it is sliced or bounces, the puck turns
 * its right axis against its velocity.
 */
using UnityEngine;

public class HockeyPuck : Projectile 
{
	public     Transform specialAbilityPrefab   = null;
	public     AudioClip onClickSound           = null;
	public     GameObject ActiveGuide;
	
	private bool    sliced                      = false;
	private float   sliceTime                   = 3f;
	private	bool    mPlaceDot                   = false;
	public 	float   sliceStrength               = 30;
	
	void  Update () 
	{
		maxLifetime -= Time.deltaTime;
		sliceTime   -= Time.deltaTime;
		
		if(maxLifetime <= 0)
		{
			destroyball();
		}

		if(mPlaceDot)
		{
			Camera.mainCamera.GetComponent<ParticleTrail>().AddDot(mTransform.position);
			mPlaceDot = false;
			ActiveGuide.active = false;
		}
		
		if(base.mRigidbody.velocity.sqrMagnitude > 0.3f)
		{
			GameManager.Instance.ObjectsAreMoving = true;		
		}
		else if(sliceTime < 0)
		{
			ActiveGuide.active = false;
			sliced = true;
		}

		// if the object hasn't been sliced yet, and we click on it, then trigger a slice
		if (!sliced && Input.GetMouseButtonDown(0) && !GameManager.Instance.InputManager.IsShellReady())
		{
			sliced = true;
			ActiveGuide.active = false;
			base.rigidbody.velocity = Vector3.zero;
			base.rigidbody.AddForce(Vector3.right * sliceStrength, ForceMode.Impulse);
			mTransform.rotation = Quaternion.identity;
			Instantiate(specialAbilityPrefab, mTransform.position, Quaternion.identity);
			if(onClickSound != null)
			{
				AudioSource.PlayClipAtPoint(onClickSound, mTransform.position);
			}
			
			mPlaceDot = true;
						
			
		}		

		// While unsliced and before any bounce, the puck faces backward along its flight; a zero
		// velocity normalizes to zero.
		if(!sliced && mBounces == 0) 
		{
			mTransform.right = -mRigidbody.velocity.normalized;
		}
	}
}
