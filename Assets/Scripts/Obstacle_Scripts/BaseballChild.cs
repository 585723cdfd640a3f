using UnityEngine;

/// <summary>
/// Unlike Basketball and Football, the lifetime here counts down from spawn, whether or not the
/// ball has bounced.
/// </summary>
public class BaseballChild : Projectile {
	void Start() 
	{
	}
	// Update is called once per frame
	void Update () 
	{
 		maxLifetime -= Time.deltaTime;		
		if(maxLifetime <= 0)
		{
			destroyball();
		}	
	}
}
