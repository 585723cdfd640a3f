using UnityEngine;

public class ProjectileShell : MonoBehaviour 
{
	protected Transform mTransform = null;
	private Quaternion mStartRotation;
	
	void Awake()
	{
		mTransform = transform;
		// Stores the placed rotation so the no-argument overload can restore it.
		mStartRotation = mTransform.rotation;
	}
	
	// The arm is barely pulled back: the shell sits as it was placed
	public virtual void AdjustRotation()
	{
		mTransform.rotation = mStartRotation;
	}
	
	// Point the shell's up axis back along the launch angle, as the projectile flies
	public virtual void AdjustRotation(float angle)
	{
		// Rotates about z only, with angle in degrees. An angle of 0 gives a z rotation of 90.
		mTransform.rotation = Quaternion.Euler(0, 0, angle + 90);
	}
}
