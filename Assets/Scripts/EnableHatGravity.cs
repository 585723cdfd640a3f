/*
 * Turns on gravity for the assigned topHatRigidbody when EnableGravity is called.
 */
using UnityEngine;

public class EnableHatGravity : MonoBehaviour 
{
	public Rigidbody topHatRigidbody;
	
	public void EnableGravity()
	{
		topHatRigidbody.useGravity = true;
	}
}
