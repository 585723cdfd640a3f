/*
 * Awards hitPoints once, on the first collision with an object whose tag starts with "ball", and
 * caches the attached FixedJoint on Start.
 */
using UnityEngine;

public class topHatHit : MonoBehaviour
{
	public bool isHit;
	public int hitPoints = 100;
	public FixedJoint cJoint;

	// Use this for initialization
	void Start ()
	{
	cJoint = GetComponent<FixedJoint>();
	}
	
	private void OnCollisionEnter (Collision collision)
	{
		Debug.Log("hit="+collision.gameObject.tag);
		if (!isHit && collision.gameObject.tag.StartsWith ("ball")) {
			isHit = true;
			GameManager.Instance.AddToScore (hitPoints, transform.position);
		}
	}
}
