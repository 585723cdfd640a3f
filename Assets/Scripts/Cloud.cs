/*
 * Moves the cloud at 2 units per second along its local negative x. Once world x passes rightPos
 * it jumps to leftPos, and movedLeft blocks another jump for 5 seconds. rightPos is 90 instead of
 * 120 in scenes whose name contains "Fact" or is End_Game.
 */
using UnityEngine;
using System.Collections;

public class Cloud : MonoBehaviour 
{
	float speed = 2.0f;
	int rightPos = 120;
	int leftPos = -90;
	
	bool movedLeft=false;
	
	void Start()
	{
		if(Application.loadedLevelName.Contains("Fact") || Application.loadedLevelName=="End_Game")
		{
			print ("cloud facts");
			rightPos = 90;
			leftPos = -90;
			
		}
	}
	
	void Update () 
	{
		transform.Translate(Vector3.right * -speed * Time.deltaTime);
		
		if(!movedLeft)
		{
			if(transform.position.x > rightPos)
			{
				StartCoroutine(MoveLeft());
			}
		}
	}
		
	IEnumerator MoveLeft()
	{
		movedLeft=true;
		transform.position = new Vector3(leftPos, transform.position.y, transform.position.z);
		yield return new WaitForSeconds(5.0f);
		movedLeft = false;
	}
}
