/*
 * Sets the shell's rotation to none, or to a roll of angle degrees about Z.
 */
using UnityEngine;

public class HockeyPuckShell : ProjectileShell 
{
	public override void AdjustRotation()
	{
		mTransform.rotation = Quaternion.Euler(Vector3.zero);		
	}
	
	public override void AdjustRotation(float angle)
	{		
		mTransform.rotation = Quaternion.Euler( 0, 0, angle);
	}
}
