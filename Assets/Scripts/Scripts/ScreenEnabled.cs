/*
 * Each time this object is enabled, plays animationToPlay on Landerel, stopping everything else,
 * and queues each name in animations to cross-fade in after it, all set to play once. An empty
 * animationToPlay plays nothing.
 */
using UnityEngine;

public class ScreenEnabled : MonoBehaviour 
{
	public 	   GameObject 	Landerel;
	public     string 		animationToPlay;
	public     string[]	animations;
	
	void OnEnable()
	{
		if(Landerel != null)
		{
			if(animationToPlay.Length > 0)
			{
				Landerel.animation.Play(animationToPlay, PlayMode.StopAll);
				if( animations.Length > 0)
				{
					// queue the rest
					Landerel.animation[animationToPlay].wrapMode = WrapMode.Once;
					foreach(string tempAnimation in animations)
					{
						Landerel.animation[tempAnimation].wrapMode = WrapMode.Once;
						Landerel.animation.CrossFadeQueued(tempAnimation);
					}
				}
			}
		}
	}
}
