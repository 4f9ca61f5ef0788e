/*
 * Runs the splash scene: after one second it shows an interstitial, after five it starts loading
 * the main menu asynchronously, and each frame it maps load progress onto the loading bar and the
 * cart's position. It also normalises the MusicOn setting and starts or stops this object's audio
 * to match.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class splash : MonoBehaviour
{
	public Image loadingBar;

	AsyncOperation async;

	public RectTransform cart;
	float startingPoint;
    AdsManager manager;
    public static bool L = false;
    public static bool L1 = false;

    void Start () {
        Time.timeScale = 1;
		startingPoint = cart.localPosition.x;
        manager = AdsManager.SharedObject();

        Invoke("showAd", 1);
        
        Invoke("LoadLevel", 5);

		// Any value but "False", including a missing key, which GetString returns as empty, is
		// saved as "True".
		if (PlayerPrefs.GetString ("MusicOn") == "False") {

			PlayerPrefs.SetString ("MusicOn", "False");
			PlayerPrefs.Save ();
		}
		else
		{
			PlayerPrefs.SetString ("MusicOn", "True");
			PlayerPrefs.Save ();
			AudioListener.volume = 1;
		}

		if (PlayerPrefs.GetString ("MusicOn") == "True") 
		{
			GetComponent<AudioSource>().Play ();
		}

		if(PlayerPrefs.GetString ("MusicOn")=="False")
		{
			GetComponent<AudioSource> ().Stop ();
			print ("m out");
		}
	}

    void showAd()
    {
        manager.ShowAdmobInterstitial();
    }

    void Update () {
        if (async != null)
        {
            loadingBar.fillAmount = async.progress;
            
            // The cart moves up to 600 units right of where it started; at progress 0.5 it sits
            // 300 units along.
            cart.localPosition = new Vector3(startingPoint + async.progress * 600, cart.localPosition.y, cart.localPosition.z);
        }
	}

	void LoadLevel()
	{
		StartCoroutine (LoadALevel ("mainmenu"));
		if(MainMenuScript.levelSelection)
        {
			L = true;
			L1 = false;
        }
        else if(MainMenuScript.levelSelection1)
        {
			L = false;
			L1 = true;
        }
		MainMenuScript.ModeSelection = true;
		MainMenuScript.loading = false;
	}

	IEnumerator LoadALevel(string levelName)
	{
		async = Application.LoadLevelAsync (levelName);
		yield return async;
	}
}
