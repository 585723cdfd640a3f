/*
 * Drives a thrown ball that can split once into three balls on a mouse click. Each frame Update
 * counts down maxLifetime and reports to GameManager that objects are moving while the ball is
 * fast. The first click before any collision spawns a middle ball on the current velocity and two
 * side balls turned away from it on either side. It then hands the middle ball to the input
 * manager's trail and target and removes this ball at once. OnCollisionEnter sets the same split
 * flag, so a ball that has hit something can no longer split.
 */
using UnityEngine;

public class Baseball : Projectile
{
	/// <summary>
	/// This flag is set by the first click or the first collision, so each ball splits at most
	/// once.
	/// </summary>
	private bool			mSplit;
	
	public Transform		specialAbilityPrefab;
	public Transform		childBallPrefab;
	public AudioClip 		onClickSound;
	
	public GameObject 		ActiveGuide;
	public float			childBallOffset = 7f;

	void Update()
	{
		maxLifetime -= Time.deltaTime;
        if (maxLifetime <= 0)
        {
			destroyball();
        }
		
        // The threshold applies to squared speed, so 0.7 corresponds to about 0.84 units per
        // second.
        if (mRigidbody.velocity.sqrMagnitude > 0.7f)
        {
            GameManager.Instance.ObjectsAreMoving = true;
        }
		
		if (!mSplit && Input.GetMouseButtonDown(0))
		{
			mSplit = true;
			
			// Turn off guide particle effect
			ActiveGuide.active = false;
			
			Vector3 velocity = mRigidbody.velocity;
			float speed      = velocity.magnitude;
			
			float angle      = Mathf.Atan2(velocity.y, velocity.x);
			
			// Find the normal to the right
			angle -= Mathf.PI/4;
			// Subtracting PI/4 above cancels the 45-degree turn built into the (cos - sin, cos +
			// sin) pairs below, so each child velocity points childBallOffset degrees to either
			// side of the flight direction, with length speed times √2. Example: velocity (10,0)
			// with offset 7 makes the angle -38 degrees, which gives about (14.04, 1.72), 7
			// degrees above the flight line.
			float childBallAngle    = childBallOffset*Mathf.Deg2Rad;
			
			// Calculate the first new velocity
			Vector3 newVelocity     = new Vector3((Mathf.Cos(angle+childBallAngle) * speed) - (Mathf.Sin(angle+childBallAngle) * speed),
												   (Mathf.Cos(angle+childBallAngle) * speed) + (Mathf.Sin(angle+childBallAngle) * speed), 
												   0.0f);
			Vector3 newVelocity2    = new Vector3((Mathf.Cos(angle-childBallAngle) * speed) - (Mathf.Sin(angle-childBallAngle) * speed),
												   (Mathf.Cos(angle-childBallAngle) * speed) + (Mathf.Sin(angle-childBallAngle) * speed), 
												   0.0f);
			
			// Crossing the velocity with the forward axis gives a direction perpendicular to the
			// flight within the play plane, and the side balls spawn 1.5 units along it on each
			// side. A zero velocity gives a zero vector here, so all three balls would spawn at
			// the same point.
			Vector3 objectUp        = Vector3.Cross(velocity, mTransform.forward);
			objectUp.Normalize(); // Perpendicular direction used to move the other balls left/right
			
			// Instantiate ball to one side, angled away from velocity by childBallOffset degrees
			Transform childBall     = (Transform) Instantiate (childBallPrefab, mTransform.position - ((objectUp) * 1.5f), Quaternion.identity);
			// Normalizing and then scaling by the old speed removes the √2 factor, so the side
			// balls leave at the parent's speed. VelocityChange applies the value as an instant
			// velocity regardless of mass.
			childBall.rigidbody.AddForce(newVelocity.normalized * velocity.magnitude, ForceMode.VelocityChange);
			

			
			// Transform used to attach particle trail to 
			Transform middleBall 	= (Transform) Instantiate (childBallPrefab, mTransform.position, Quaternion.identity);
			middleBall.rigidbody.AddForce(velocity, ForceMode.VelocityChange);
			// The trail and the input target follow the middle ball, which keeps the parent's
			// unchanged velocity.
			GameManager.Instance.InputManager.ParticleTrail.projectile 	= middleBall;
			GameManager.Instance.InputManager.Target 					= middleBall;
			
			// Instantiate ball to the other side, angled away from velocity by childBallOffset degrees
			Transform childBall2    = (Transform) Instantiate (childBallPrefab, mTransform.position + ((objectUp) * 1.5f), Quaternion.identity);
			childBall2.rigidbody.AddForce(newVelocity2.normalized * velocity.magnitude, ForceMode.VelocityChange);
			
			Instantiate (specialAbilityPrefab, mTransform.position, Quaternion.identity);
			
			if (onClickSound != null)
			{
				AudioSource.PlayClipAtPoint (onClickSound, mTransform.position); 
			}
			
			// AddDot places its marker at the trail's last sampled point.
			Camera.mainCamera.GetComponent<ParticleTrail>().AddDot(mTransform.position);
			
			// The parent is removed in this same frame, so only the three spawned balls remain in
			// flight.
			DestroyBallImmediate();
		}
	}

	/// <summary>
	/// Any collision disables splitting and hides the guide before the base collision handling
	/// runs.
	/// </summary>
	public override void OnCollisionEnter(Collision collision) {
		mSplit = true;
		ActiveGuide.active = false;
		base.OnCollisionEnter(collision);
	}

	/// <summary>
	/// Plays the destroy effect and sound, then destroys the object immediately instead of at the
	/// end of the frame.
	/// </summary>
	protected void DestroyBallImmediate()
	{
		if (destroyPrefab != null) 
        {
            Instantiate (destroyPrefab, transform.position, transform.rotation);
        }
		
		if (destroySound != null)
        {
            AudioSource.PlayClipAtPoint(destroySound, transform.position, 1.0f);
        }
		
		DestroyImmediate(gameObject);
	}
}
