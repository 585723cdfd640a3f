/*
 * Calls DestroyBall on any TennisBall that enters this trigger and ignores other colliders.
 */
using UnityEngine;

public class KillBall : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<TennisBall>())
		{
			other.GetComponent<TennisBall>().DestroyBall();
		}
	}
}
