/*
 * When a joint here breaks, enables InteractiveCloth on the objects named HAT and SCARF; if either
 * is missing, the call throws.
 */
using UnityEngine;

public class JointBreaking : MonoBehaviour 
{
	public string ObjectName;
	void Start () 
	{
	}
	
	void Update () 
	{
	
	}
	void OnJointBreak( float breakForce ) 
	{
		GameObject hat = GameObject.Find( "HAT" );
		GameObject scarf = GameObject.Find( "SCARF" );
		
		hat.GetComponent<InteractiveCloth>().enabled = true;
		scarf.GetComponent<InteractiveCloth>().enabled = true;
	}
}
