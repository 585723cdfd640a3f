/*
 * Shows shield icons and score texts. CurrentScoreShields lights the large shields,
 * HighScoreShields swaps small grey shields for coloured ones, and the two Value methods fill
 * optional GUIText fields.
 */
using UnityEngine;

public class EnableShields : MonoBehaviour 
{
	public GUITexture shieldA;
	public GUITexture shieldB;
	public GUITexture shieldC;
	
	public GUITexture smallShieldA; 
	public GUITexture smallShieldAgrey; 
	public GUITexture smallShieldB; 
	public GUITexture smallShieldBgrey;
	public GUITexture smallShieldC; 
	public GUITexture smallShieldCgrey; 
	
	public GUIText highScoreObject;
	public GUIText tophighScoreObject;
	public GUIText rankObject;
	
	
	public void CurrentScoreShields(int numOfShields)
	{
		// Shield A is shown for any count, even 0 or less.
		shieldA.enabled = true;
		if( numOfShields >= 2)
		{
			shieldB.enabled = true;
		}
		if( numOfShields >= 3) 
		{
			shieldC.enabled = true;
		}
	}
	
	public void HighScoreShields(int numOfShields)
	{
		if( numOfShields >= 1)
		{
			smallShieldA.enabled = true;
			// Grey variants are optional, and each is hidden when its coloured shield appears.
			if(smallShieldAgrey != null) smallShieldAgrey.enabled = false;
		}
		if( numOfShields >= 2) 
		{
			smallShieldB.enabled = true;
			if(smallShieldBgrey != null) smallShieldBgrey.enabled = false;
		}
		if( numOfShields >= 3)  
		{
			smallShieldC.enabled = true;
			if(smallShieldCgrey != null) smallShieldCgrey.enabled = false;
		}
	}
	
	public void HighScoreValue(int score)
	{
		// A missing text object makes this call do nothing.
		if(highScoreObject == null)	return;
		highScoreObject.text = score.ToString();
	}
	
	public void TopHighScoreValue(string score, string rank)
	{
		// Both text fields must be assigned, or neither is updated.
		if(tophighScoreObject == null || rankObject == null) return;
		tophighScoreObject.text = score;
		rankObject.text = rank;
	}
}
