/*
 * Sets GameManager.ObjectsAreMoving whenever this body's speed exceeds about 0.84 (the square root
 * of 0.7); it never clears the flag.
 */
using UnityEngine;

public class CheckRigidbodyMovement : MonoBehaviour
{
	private Rigidbody mRigidbody;
	void Start()
	{
		mRigidbody = GetComponent<Rigidbody>();
	}
	
	void Update()
	{
		if(mRigidbody.velocity.sqrMagnitude > 0.7f)
		{
			GameManager.Instance.ObjectsAreMoving = true;
		}
	}
}
