/*
 * Loads a scene when LoadMyLevel is called, either reloading the current one or loading
 * levelToLoad, and first sets time scale back to 1.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

	public string levelToLoad;
	public GameObject LoadingDialog;
	public bool reloadThisLevel;
	public void LoadMyLevel(){
		if(reloadThisLevel){
			Time.timeScale = 1;
			// Sets the ReloadingLevel key to 1 before the reload; nothing here reads it.
			PlayerPrefs.SetInt("ReloadingLevel",1);
            StopAllCoroutines();
			Application.LoadLevel(Application.loadedLevelName);
		}else if(levelToLoad != string.Empty){
			if(LoadingDialog != null){
				LoadingDialog.SetActive(true);
			}
			Time.timeScale = 1;
            StopAllCoroutines();
            Application.LoadLevel(levelToLoad);
		} else {
			print("YOU HAVE TO PUT IN A LEVEL NAME");
		}
	}
}
