/*
 * Enables small shields cumulatively by count: 2 turns on A and B, 3 or more turns on all three,
 * and none is ever turned off.
 */
using UnityEngine;

public class AreaFailed : MonoBehaviour
{
	
	public GUITexture smallShieldA; 
	public GUITexture smallShieldB; 
	public GUITexture smallShieldC;
	
	
	public void HighScoreShields(int numOfShields)
	{
		if( numOfShields >= 1)
		{
			smallShieldA.enabled = true;
		}
		if( numOfShields >= 2) 
		{
			smallShieldB.enabled = true;
		}
		if( numOfShields >= 3)  
		{
			smallShieldC.enabled = true;
		}
	}
}
