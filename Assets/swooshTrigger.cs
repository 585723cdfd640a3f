/*
 * Plays the attached AudioSource whenever any collider enters this object's trigger.
 */
using UnityEngine;

[System.Serializable]
public class swooshTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter()
	{
		audio.Play();
	}
}
