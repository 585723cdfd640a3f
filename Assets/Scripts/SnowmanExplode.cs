/*
 * Drives one snowman body part that scores on its first ball hit and explodes after a delay once
 * the head dies. The head's OnHeadDestroyed broadcast to the parent sets isDestroyed and starts
 * the countdown. While counting down, the part sets ObjectsAreMoving every frame. When the timer
 * runs out it plays the sound, spawns the prefab and destroys itself.
 */
using UnityEngine;

public class SnowmanExplode : MonoBehaviour
{
	public bool isHit;
	public bool isDestroyed;
	public AudioClip explodeSound;
	public float explodeVol = 0.3f;
	public float liveDuration = 3.5f;
	public Transform explosionPrefab;
	public int hitPoints = 25;
	
	private SnowmanFaceManager mFaceManager;
	private Rigidbody mRigidbody;
	private void Start ()
	{
		// Random.value adds 0 to 1 second, so with the default 3.5 each part of a snowman explodes
		// somewhere between 3.5 and 4.5 seconds after the head dies.
		liveDuration = liveDuration + Random.value;
		mFaceManager = transform.parent.GetComponent<SnowmanFaceManager>();
		mRigidbody = GetComponent<Rigidbody>();
	}
	
	private void Update ()
	{
		if (isDestroyed)
		{
			GameManager.Instance.ObjectsAreMoving = true;
			liveDuration -= Time.deltaTime;
			if (liveDuration < 0)
			{
				if (explodeSound != null)
				{
					AudioSource.PlayClipAtPoint(explodeSound, transform.position, explodeVol);
				}
				if (explosionPrefab != null)
				{
					Instantiate(explosionPrefab, transform.position, transform.rotation);
				}
				Destroy(gameObject);
			}
		}
		else if (mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;
		}
	}
	
	private void OnHeadDestroyed()
	{
		isDestroyed = true;
	}

	private void OnCollisionEnter (Collision collision)
	{
		// Any contact other than terrain shows the hit face unless the snowman is already dead.
		// SetFaceState also ignores changes after death.
		if (mFaceManager.FaceState != SnowmanFaceManager.SnowmanStates.SnowmanDead && collision.gameObject.tag != "Terrain")
		{
			mFaceManager.SetFaceState(SnowmanFaceManager.SnowmanStates.SnowmanHit);
		}
		string tag = collision.collider.gameObject.tag;
		if (!isHit && tag.StartsWith("ball"))
		{
			isHit = true;
			GameManager.Instance.AddToScore(hitPoints, transform.position);
		}
	}
}
