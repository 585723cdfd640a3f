/*
 * Keeps a static Instance set in Awake, where the last one to wake wins, and shows one entry of
 * Screens at a time. turnOn hides every screen before activating the given index, and Start shows
 * screen 0.
 */
using UnityEngine;

public class EndGameManager : MonoBehaviour 
{
	private static EndGameManager instance = null;
	public static EndGameManager Instance
	{
		get { return instance; }
	}
	
	public GameObject[] Screens;
	
	// Use this for initialization
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start()
	{
		turnOn(0);
	}
	
	
	public void turnOffAll() {
		for(int i =0; i < Screens.Length; i++) {
			Screens[i].SetActiveRecursively(false);
		}
	}
	
	public void turnOn(int sindex) {
		turnOffAll();
		Screens[sindex].SetActiveRecursively(true);
	}
}
