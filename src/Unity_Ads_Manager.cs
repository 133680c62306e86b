/*
 * Shows rewarded videos from the "rewardedVideo" placement and pays out only when an ad finishes.
 * Each public entry point checks readiness and passes its own result callback to Show. Each
 * callback grants a different reward: 200 added to the PL_Money pref, resuming the game through
 * GameMM, moving to character selection through theGM, or doubling the final result. Skipped and
 * Failed results only log. After each finished ad, the callback calls Initialize again with the
 * same game ID.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_Ads_Manager : MonoBehaviour {

	public string gameIDAndroid;

	public string gameIDiOS;

	public Menu_Manager GameMM;

	public Garage_Manager theGM;

	public Main_Menu_Manger theMMM;

	void Start () {

		//Init
		if(!Advertisement.isInitialized){

			//Init
			// Runs only when not yet initialized; shows are tried later, once IsReady reports the
			// placement.
			Advertisement.Initialize (gameIDAndroid);

		}//isInit

	}//Start.

	//Rewardedadvertises.
	public void RewardedAd() {

		// An empty string inserted gives "supported" or "initialized", while "not " negates the
		// phrase, e.g. "Platform is not supported".
		Debug.Log (string.Format ("Platform is {0}supported\nUnity Ads {1}initialized",
			Advertisement.isSupported ? string.Empty : "not ",
			Advertisement.isInitialized ? string.Empty : "not "));

		// This entry point skips the isInitialized check that the others make, and goes straight
		// to readiness.
		if (Advertisement.IsReady("rewardedVideo")) {
		
			var options = new ShowOptions { resultCallback = HandleShowResult };

			Advertisement.Show ("rewardedVideo", options);
		}
		else {
			Debug.Log("Advertisement not ready");

			//If not read.
			if(theMMM != null){
			
				// The null check lets this run with theMMM unassigned; in that case a not-ready ad
				// only logs.
				theMMM.ShowVideoAdWarning(true);

			} //notnull.
		
		}
	}

	//Result.
	void HandleShowResult(ShowResult result) {
		// Only Finished changes any state; the other cases log and then leave.
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// Give coins etc.

				int theM = PlayerPrefs.GetInt ("PL_Money");
				// Worked example: a stored 350 becomes 550, and a missing key reads as 0, giving
				// 200.
				theM += 200;

				PlayerPrefs.SetInt ("PL_Money", theM);

				Advertisement.Initialize (gameIDAndroid);

			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	//Resume Game Rewarded.
	public void RewardedAdInGame() {

		//Init
		if(!Advertisement.isInitialized){

			//Init
			// When not initialized, this call only starts initialization and shows nothing, so the
			// player must tap again.
			Advertisement.Initialize (gameIDAndroid);

		}//isInit
		else{
		
				//Inits.
				if (Advertisement.IsReady("rewardedVideo")) {
				
					// The game resumes only on Finished; a skip or failure leaves it paused as it
					// was.
					var options = new ShowOptions { resultCallback = HandleResultsInGameRewarded };

					Advertisement.Show ("rewardedVideo", options);
		       }
				else {
					// Nothing is shown and no warning reaches the player here, unlike in
					// RewardedAd.
					Debug.Log("Advertisement not ready");
		
			      }
		}
	} //inGameRewardedAds

	//Result.
	void HandleResultsInGameRewarded(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			
				//Resumer.
				GameMM.ResumeGameRewarded();

				Advertisement.Initialize (gameIDAndroid);


			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	//Rewarded Ad By Bike Team.
	public void RewardedAdBikeTrial() {

		//Init
		if(!Advertisement.isInitialized){

			//Init
			Advertisement.Initialize (gameIDAndroid);

		}//isInit
		else{

			//Inits.
			if (Advertisement.IsReady("rewardedVideo")) {

				// On completion, the callback moves on to character selection and marks the bike
				// trial as used.
				var options = new ShowOptions { resultCallback = HandleResultsRewardedBikeTrial };

				Advertisement.Show ("rewardedVideo", options);
			}
			else {
				Debug.Log("Advertisement not ready");

			}
		}
	} //RewardedAdBikeTrial

	//Result.
	void HandleResultsRewardedBikeTrial(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");

			// theGM and Info_Prompter.myInfoPrompterInstance must both be non-null, or the
			// exception stops the flag update and the Initialize call.
			theGM.GoNextToCharacterSelection ();

			Info_Prompter.myInfoPrompterInstance.bikeTrialUsed = true;

			Advertisement.Initialize (gameIDAndroid);

			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	//Rewarded Ad By Double Coins.
	public void RewardedAdDoubleEnd() {

		//Init
		if(!Advertisement.isInitialized){

			//Init
			Advertisement.Initialize (gameIDAndroid);

		}//isInit
		else{

			//Inits.
			if (Advertisement.IsReady("rewardedVideo")) {

				// DoubleFinalResult runs once for each finished ad; a skipped or failed ad leaves
				// the result unchanged.
				var options = new ShowOptions { resultCallback = HandleResultsRewardedDoubleEnd};

				Advertisement.Show ("rewardedVideo", options);
			}
			else {
				Debug.Log("Advertisement not ready");

			}
		}
	} //RewardedAdDoubleEnd

	//Result.
	void HandleResultsRewardedDoubleEnd(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");

			GameMM.DoubleFinalResult ();

			Advertisement.Initialize (gameIDAndroid);

			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}



} //Class.
