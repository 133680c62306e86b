/*
 * Keeps one AdMob interstitial across scenes through a single surviving instance; play and exit
 * both show it only when ads are on and it has loaded, then load the next.
 */
using UnityEngine;
using GoogleMobileAds.Api;

// Loads AdMob interstitials and shows them on play and exit , unless ads were removed (ADS_OFF = 1).
public class adMobManager : MonoBehaviour {

	public static adMobManager myAdmobInstance;

	public string interstitialAdUnitId;

	private InterstitialAd interstitial;
	private bool adsOn = true;

	void Awake () {
		// A later copy, such as one from reloading the menu, removes its whole object.
		if(myAdmobInstance != null && myAdmobInstance != this){
			Destroy(this.gameObject);
		}else{
			myAdmobInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start () {
		SetAdsOnOff();
		RequestInterstitial();
	}

	void RequestInterstitial(){
		if(interstitial != null){
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(interstitialAdUnitId);
		interstitial.LoadAd(new AdRequest());
	}

	public void ShowInterAdPlay(){
		ShowInterstitial();
	}

	public void ShowInterAdExit(){
		ShowInterstitial();
	}

	void ShowInterstitial(){
		if(adsOn && interstitial != null && interstitial.IsLoaded()){
			Debug.Log("Showing interstitial ad");
			interstitial.Show();
			RequestInterstitial();
		}
	}

	public void SetAdsOnOff(){
		// Read at Start and only again when called, so a later ADS_OFF purchase needs this call to
		// stop ads.
		adsOn = PlayerPrefs.GetInt("ADS_OFF") != 1;
	}
}
