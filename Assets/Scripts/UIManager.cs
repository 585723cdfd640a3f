/*
 * Holds references to the win and fail menus, shields, score texts and the help panel, and
 * provides two button handlers: one opens help and one plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public GameObject failMenu;
	public GameObject winMenu;
	public GameObject mask;
	public GameObject loseShield1;
	public GameObject loseShield2;
	public GameObject loseShield3;
	public GameObject winShield1;
	public GameObject winShield2;
	public GameObject winShield3;
	public GameObject winNewShield1;
	public GameObject winNewShield2;
	public GameObject winNewShield3;
	public Text winHighScoreText;
	public Text winNewScoreText;
	public Text failHighScoreText;
	public Text topHighScoreText;
	public Text rankText;
	public GameObject[] UItoHide;
	public Text screenScoreText;
	public Text screenHighScoreText;
	public GameObject help;
	public CloseHelpButton helpClose;
	
	public AudioClip clickSound;
	public float clickVol = 1f;
	public AudioOneShot AudioShot;
	
	public void PressQuestion()
	{
		help.SetActive(true);
		// Records on the close button that help was opened through PressQuestion.
		helpClose.fromMenu = true;
	}
	
	public void ClickSFX()
	{
		// A new AudioOneShot is instantiated for every click, so overlapping clicks each get their
		// own player. The clip, volume and 0.4 are passed to PlayIt.
		AudioOneShot tempAudio = (AudioOneShot) Instantiate(AudioShot);
		tempAudio.PlayIt(clickSound,clickVol,0.4f);
	}
}
