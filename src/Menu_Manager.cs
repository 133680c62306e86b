/*
 * Sets up a race from the Player_DB choices at Start, then settles it when the game-over screen
 * opens: unless time ran out, it pays coins by rank, keeps the higher star count and lower best
 * time in PlayerPrefs and unlocks the next level. Rank_Manager supplies rank, race time and time
 * left; a rewarded resume adds one more checkpoint's time and gives the player control back.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the race scene's menus : sets up the chosen level , bike and rider , the rewarded screen when time runs out,
// and the result screen that pays coins , saves stars , best time and unlocks the next level.
public class Menu_Manager : MonoBehaviour {

	[Serializable]
	public class levelSettings{
		public int timePerCP;
		[Header("Names for playerPrefs , as the level selection reads them")]
		public string levelUnlockPF;
		public string levelStarsPF;
		public string levelBestTime;
	}
	public levelSettings[] allLevels;
	public int currentLevelIndex;
	public int checkPointsPassed;

	public GameObject[] bikeModels;
	public Renderer riderRen;
	public Material[] riderSkins;

	public playerPosition thePlayer;
	[Tooltip("Coins by place , the last one for any lower place")]
	public int[] rankRewards;

	public GameObject gameOverScreen;
	public GameObject rewardedScreen;
	public Text resultText;

	private Rank_Manager theRM;
	private Player_DB theDB;
	private int earnedCoins;
	private bool doubledOnce;

	void Start () {
		theRM = GetComponent<Rank_Manager>();
		theDB = FindObjectOfType<Player_DB>();
		// Indexes allLevels, so levelChoice must be 0 to 2 in the built scene.
		currentLevelIndex = theDB.levelChoice;

		foreach(GameObject go in bikeModels){
			go.SetActive(false);
		}
		bikeModels[theDB.bikeChoice].SetActive(true);
		riderRen.material = riderSkins[theDB.skinChoice];

		gameOverScreen.SetActive(false);
		EnableRewardedScreen(false);

		//The race starts with one checkpoint's time
		theRM.IncreaseCPTime(allLevels[currentLevelIndex].timePerCP);
	}

	public void ShowGameOverScreen(){
		// The timer stops first, so raceTime and timeLeft stay fixed while the results are read.
		theRM.enabled = false;
		EnableRewardedScreen(false);
		Time.timeScale = 1;
		gameOverScreen.SetActive(true);

		// A time-out saves nothing and leaves earnedCoins at 0 in a fresh race, so doubling then
		// adds nothing.
		if(theRM.timeLeft <= 0){
			//Time ran out and the race was not resumed
			resultText.text = "Time up!\nCheckpoints: " + checkPointsPassed;
			return;
		}

		int rank = theRM.currentRank;
		// Rank 1 pays rankRewards[0]; rank 5 clamps to the last entry.
		earnedCoins = rankRewards[Mathf.Clamp(rank - 1, 0, rankRewards.Length - 1)];
		PlayerPrefs.SetInt("PL_Money", PlayerPrefs.GetInt("PL_Money") + earnedCoins);

		levelSettings level = allLevels[currentLevelIndex];
		// Rank 1 gets 3 stars, 2 gets 2, 3 gets 1, lower ranks none; a lower count never replaces
		// a saved higher one.
		int stars = rank <= 3 ? 4 - rank : 0;
		if(stars > PlayerPrefs.GetInt(level.levelStarsPF)){
			PlayerPrefs.SetInt(level.levelStarsPF, stars);
		}
		float best = PlayerPrefs.GetFloat(level.levelBestTime);
		// A saved 0 means no time yet, so the first finish is always stored.
		if(best == 0 || theRM.raceTime < best){
			PlayerPrefs.SetFloat(level.levelBestTime, theRM.raceTime);
		}
		if(currentLevelIndex + 1 < allLevels.Length){
			PlayerPrefs.SetInt(allLevels[currentLevelIndex + 1].levelUnlockPF, 1);
		}

		Debug.Log("Race finished , rank " + rank + " in " + theRM.raceTime + "s");
		resultText.text = "Rank: " + rank + "\nTime: " + theRM.raceTime.ToString("0.00") + "s\nCheckpoints: " + checkPointsPassed + "\nCoins: " + earnedCoins;
	}

	public void EnableRewardedScreen(bool flag){
		rewardedScreen.SetActive(flag);
	}

	public void ResumeGameRewarded(){
		theRM.IncreaseCPTime(allLevels[currentLevelIndex].timePerCP);
		theRM.enabled = true;
		thePlayer.timedOut = false;
		thePlayer.GetComponent<BikeControl>().activeControl = true;
		Time.timeScale = 1;
		EnableRewardedScreen(false);
	}

	public void DoubleFinalResult(){
		if(doubledOnce){
			return;
		}
		// Set before paying, so later taps add nothing; the text shows twice the reward because
		// the first share was paid at game over.
		doubledOnce = true;
		PlayerPrefs.SetInt("PL_Money", PlayerPrefs.GetInt("PL_Money") + earnedCoins);
		resultText.text += "\nDoubled: " + (earnedCoins * 2);
	}

	public void BackToMainMenu(){
		Info_Prompter.myInfoPrompterInstance.goDirectlyToGarage = Info_Prompter.myInfoPrompterInstance.bikeTrialUsed;
		Time.timeScale = 1;
		SceneManager.LoadScene("Main_Menu");
	}
}
