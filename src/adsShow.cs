using UnityEngine;

public class adsShow : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		// IDs must be set before Initialize, which reads them.
		var testing  = AdsManager.SharedObject();
		testing.admobIntertitialID = "ADMOB_INTERSTITIAL_ID";
		testing.UnityAdsId = "UNITY_ADS_GAME_ID";
		testing.Initialize ();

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
