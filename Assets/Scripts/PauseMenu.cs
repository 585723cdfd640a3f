/*
 * Slides the pause menu between origV and newV over lerpTime seconds and freezes the game while it
 * is open, except in the Main_Menu scene, where time and the mask are left alone. Update uses
 * unscaled time, so the slide still runs while timeScale is 0.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public RectTransform  menu;
	public Vector2        origV = new Vector2(-50.32104f, 29.493f);
	public Vector2        newV = new Vector2(299.66f, 29.493f);
	public GameObject     mask;

	public float          lerpTime = 1.0f;
	public float          lerpTimer;
	public bool           opening;
	public bool           closing;

	public void StartPause() {
		lerpTimer = 0;
		if(Application.loadedLevelName != "Main_Menu"){
			Time.timeScale = 0;
			mask.SetActive(true);
		}
		opening = true;
	}

	public void EndPause() {
		lerpTimer = 0;
		if(Application.loadedLevelName != "Main_Menu"){
			Time.timeScale = 1;
			mask.SetActive(false);
		}
		closing = true;
	}

	void Update() {
		if(opening) {
			lerpTimer = Mathf.Clamp01(lerpTimer + Time.unscaledDeltaTime/lerpTime);
			menu.anchoredPosition = Vector2.Lerp(origV, newV, lerpTimer);
		} else if (closing) {
			lerpTimer = Mathf.Clamp01(lerpTimer + Time.unscaledDeltaTime/lerpTime);
			menu.anchoredPosition = Vector2.Lerp(newV, origV, lerpTimer);
		}
		// Once the timer reaches 1 both flags clear, and the menu stays put until StartPause or
		// EndPause resets lerpTimer.
		if(lerpTimer == 1) {
			opening = false;
			closing = false;
		}
	}
}
