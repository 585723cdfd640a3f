/*
 * Runs an end screen. ClickNext swaps the first text for the second and the Next button for About
 * and Main Menu. Start chains coroutines that loop "idle" after 2 seconds, cross to "throw" 2
 * seconds later, and settle on "menuidle" after 1 more, about 5 seconds in all.
 */
using UnityEngine;
using System.Collections;

public class EndGame : MonoBehaviour {

	public GameObject nextButton;
	public GameObject mainMenuButton;
	public GameObject aboutButton;
	public GameObject text1;
	public GameObject text2;
	public string[] EndAnims;
	public AnimationManager animManager;
	public Animation anim;
	
	public void ClickNext()
	{
		text1.SetActive(false);
		text2.SetActive(true);
		nextButton.SetActive(false);
		aboutButton.SetActive(true);
		mainMenuButton.SetActive(true);
	}
	
	public void Start()
	{
		StartCoroutine(ClapCo());
	}

	
	IEnumerator ClapCo() 
	{
		yield return new WaitForSeconds(2.0f);
		
		// Looping keeps idle going until the throw replaces it.
		anim["idle"].wrapMode = WrapMode.Loop;
		anim.CrossFade("idle", 0.5f, PlayMode.StopAll);
		
		StartCoroutine(FistCo());
	}
	
	
	IEnumerator FistCo()
	{
		yield return new WaitForSeconds(2.0f);
		
		anim.CrossFade("throw", 0.5f, PlayMode.StopAll);
		StartCoroutine(IdleCo());
	}
	
	
	IEnumerator IdleCo()
	{
		yield return new WaitForSeconds(1.0f);
		
		anim.CrossFade("menuidle", 0.5f, PlayMode.StopAll);
	}
	
	
	
	IEnumerator ClapContinuous() 
	{
		yield return new WaitForSeconds(2.0f);
		
		anim["idle"].wrapMode = WrapMode.Loop;
		anim.CrossFade("idle", 0.5f, PlayMode.StopAll);
		
		StartCoroutine(ClapContinuous());
	}
}
