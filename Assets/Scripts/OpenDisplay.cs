/*
 * Slides a UI panel from initPosition to finalPosition over one second once Open is called, and
 * NewLevelSelectManager calls Open on each level's ranking background.
 */
using UnityEngine;

public class OpenDisplay : MonoBehaviour {

	private const float			lerpTime 		= 1.0f;

	public Vector2				finalPosition 	= new Vector2(-1.025686f, -135.9f);
	public Vector2				initPosition 	= new Vector2(-1.025686f, -14.65f);
	public bool					open;

	private	float				lerpTimer;
	private bool				showGUI;
	private RectTransform 		trans;


	void Awake () {
		trans = GetComponent<RectTransform>();
	}


	//Opens the box
	public void Open() {
		open = true;
	}

	void Update () {
		if(open) {
			lerpTimer 	 				+= Time.deltaTime/lerpTime;
			// Clamping holds the timer at 1, so the panel stays at finalPosition once the slide
			// ends.
			lerpTimer = Mathf.Clamp01(lerpTimer);
			trans.anchoredPosition 		= Vector2.Lerp(initPosition, finalPosition, lerpTimer);
		}
	}
}
