/*
 * Caches a Chartboost interstitial at the default location and shows it on start when asked,
 * unless the ADS_OFF preference is 1.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class chart_Ads : MonoBehaviour {

	public bool showOnStart;

	void Start(){
        if (PlayerPrefs.GetInt("ADS_OFF") == 1) {
            return;
        }
		Chartboost.setAutoCacheAds (true);
		// (Optional) Cache an interstitial ad in advance of showing it
		Chartboost.cacheInterstitial(CBLocation.Default);	
		// Showing on start needs both showOnStart and the showCB flag of the Player_DB in the
		// scene.
		Player_DB myDB = FindObjectOfType<Player_DB> ();
		if (showOnStart && myDB.showCB) {
			ShowAds ();
		}
	}
	public void ShowAds(){
		print ("Chartboost Ads SHOWN!");
		// When no ad is ready, it only requests one, so a later call can show it.
		if (Chartboost.hasInterstitial (CBLocation.Default)) {
			Debug.Log ("Showing CB Ad!");
			Chartboost.showInterstitial (CBLocation.Default);
		} else {
			Chartboost.cacheInterstitial(CBLocation.Default);	
		}
	}
}
