/*
 * Opens a configured web page from a button and can then switch end-game screens. With includeID
 * set, the stored did value is appended as a query parameter. In the web player the page opens
 * through JavaScript window.open, elsewhere through Application.OpenURL, and a NextScreen of -1
 * leaves the screens as they are.
 */
using UnityEngine;

public class OpenWebPage : MonoBehaviour {

    public string URL;
    public bool includeID = false;
    public int NextScreen = -1;

    public void ButtonAction()
    {
        string urlToOpen = URL;
        if(includeID){
            urlToOpen += "?did=" + PlayerPrefs.GetString("did");
        }
        if (Application.platform == RuntimePlatform.OSXWebPlayer  ||
            Application.platform == RuntimePlatform.WindowsWebPlayer) {
            // Backslashes are escaped before quotes so the added quote escapes are not doubled,
            // which keeps the URL inside the single-quoted JavaScript string.
            string safeUrl = urlToOpen.Replace("\\", "\\\\").Replace("'", "\\'");
            Application.ExternalEval("window.open('"+safeUrl+"','_blank')");
        } else {
            Application.OpenURL(urlToOpen);
        }

        if(NextScreen >= 0){
            EndGameManager.Instance.turnOn(NextScreen);
        }
    }


}
