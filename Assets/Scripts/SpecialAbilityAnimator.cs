using UnityEngine;

public class SpecialAbilityAnimator : MonoBehaviour 
{
	public Renderer animationSheet;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
