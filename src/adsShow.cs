using UnityEngine;

public class adsShow : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		// IDs must be set before Initialize, which reads them.
		var manager = AdsManager.SharedObject();
		manager.admobIntertitialID = "ADMOB_INTERSTITIAL_ID";
		manager.UnityAdsId = "UNITY_ADS_GAME_ID";
		manager.Initialize ();

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void callUnityAds()
	{
		AdsManager.SharedObject().ShowUnityADS();
	}

	public void AdmobInterstital()
	{
		AdsManager.SharedObject().ShowAdmobInterstitial();
	}
}
