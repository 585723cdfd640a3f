/*
 * Tracks one snowman head. It adds itself to the game's snowman count on Start and marks objects
 * as moving while it moves fast. It scores once on its first ball hit. It dies when tilted too
 * far, when a joint is gone, or when it touches terrain. headDestroyed runs the death effects at
 * most once: it sets the parent's face to dead, reports the beheading and broadcasts
 * OnHeadDestroyed through the parent's hierarchy.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
	public bool isDestroyed;
	public bool isHit;
	public int hitPoints = 500;
	public AudioClip hitSound;
	public FixedJoint[] joints;
	
	private Rigidbody mRigidbody;
	private SnowmanFaceManager mFaceManager;
	
	private void Start ()
	{
		GameManager.Instance.NumberOfSnowmen++;
		mRigidbody = GetComponent<Rigidbody>();
		mFaceManager = transform.parent.GetComponent<SnowmanFaceManager>();
	}
	
	private bool JointBroken ()
	{
		bool broken = false;
		foreach (FixedJoint joint in joints)
		{
			// A destroyed joint compares equal to null in Unity, so any missing joint counts as
			// broken.
			if (joint == null)
			{
				broken = true;
			}
		}
		return broken;
	}
	
	private void Update ()
	{
		if (mRigidbody.velocity.sqrMagnitude > 0.6f)
		{
			GameManager.Instance.ObjectsAreMoving = true;
		}
		
		// The dot product of world up and the head's up is the cosine of its tilt, so a value
		// below 0.5 means it is tilted more than 60 degrees.
		if (!isDestroyed && Vector3.Dot(Vector3.up, transform.up) < 0.5f)
		{
			Debug.Log("rotate death " + Vector3.Dot(Vector3.up, transform.up));
			headDestroyed();
		}
		else if (!isDestroyed && JointBroken())
		{
			Debug.Log("joint death");
			headDestroyed();
		}
	}
	
	private void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag != "Snowman" && hitSound != null && !isDestroyed)
		{
			AudioSource.PlayClipAtPoint(hitSound, transform.position, 0.5f);
		}
		if (!isDestroyed && !isHit && collision.collider.gameObject.tag.StartsWith("ball"))
		{
			isHit = true;
			GameManager.Instance.AddToScore(hitPoints, transform.position);
		}
		if (!isDestroyed && collision.gameObject.tag == "Terrain")
		{
			Debug.Log("terrain death");
			headDestroyed();
		}
	}
	
	public void headDestroyed()
	{
		if (!isDestroyed)
		{
			isDestroyed = true;
			mFaceManager.SetFaceState(SnowmanFaceManager.SnowmanStates.SnowmanDead);
			GameManager.Instance.SnowmanBeheaded(transform.position);
			transform.parent.gameObject.BroadcastMessage("OnHeadDestroyed");
		}
	}
}
