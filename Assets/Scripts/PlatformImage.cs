/*
 * On this object's SpriteRenderer, shows iOSSprite on any mobile platform, Android included, and
 * PCSprite elsewhere.
 */
using UnityEngine;

public class PlatformImage : MonoBehaviour {

	public Sprite PCSprite;
	public Sprite iOSSprite;
	// Use this for initialization
	void Start () 
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if(Application.isMobilePlatform)
		{
			sr.sprite = iOSSprite;
		}
		else
		{
			sr.sprite = PCSprite;
		}
	
	}
}
