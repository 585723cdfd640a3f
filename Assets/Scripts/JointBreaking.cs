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
		GameObject fencer = GameObject.Find( "HAT" );
		GameObject fencer2 = GameObject.Find( "SCARF" );
		
		fencer.GetComponent<InteractiveCloth>().enabled = true;
		fencer2.GetComponent<InteractiveCloth>().enabled = true;
	}
}
