using UnityEngine;
 
public class BallTriggerEvent : MonoBehaviour {
	
	public string tagOfTriggerObject = "ball_puck"; // input the tag of the object that will make it through the trigger! The ball tag object will trigger it!
	public AudioClip triggerSound;
	public Animation triggerAnimation;
	public int triggerPoints = 7500;
	private int previousGameObjectID;
	public bool sameBallScoreMultiple;

	public float SFXVol = 1;

	void OnTriggerEnter(Collider collider) 
	{
	    if (collider.transform.tag == tagOfTriggerObject)
		{
			// The same ball scores once in a row. It can score again after a different ball passes
			// through, or when sameBallScoreMultiple is set.
			if(previousGameObjectID != collider.gameObject.GetInstanceID() || sameBallScoreMultiple == true)
			{	
				// Play the sound effect if there is one
				if(triggerSound != null)
				{
					AudioSource.PlayClipAtPoint(triggerSound,transform.position, SFXVol);
				}
				
				// Play the animation effect if there is one
				if(triggerAnimation != null)
				{
					triggerAnimation.Play();
				}
				
				// Record the ball before scoring, so this ball cannot re-enter and score twice.
				previousGameObjectID = collider.gameObject.GetInstanceID();
				GameManager.Instance.AddToScore(triggerPoints, this.transform.position);
			}
		}
		
	}
}
