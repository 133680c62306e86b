using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_Manager : MonoBehaviour {

	private Player_DB theDB;
	[System.Serializable]
	public struct levelPlayerPrefs{
		public int levelNumber;
		public string levelUnlockPF;
		public string levelStarsPF;
		public string levelBestTime;

		public Image lockImage;
		public Text levelNum;
		public Text bestTimeText;
		public Image[] Stars;
		public bool isUnlocked;
	}
	public levelPlayerPrefs[] levelDetails;
	public string[] allTips;
	public GameObject loadingScreen;
	public Text loadingTipTxt;
	public Image loadingBar;
	public Image blockingIMG;

	AsyncOperation ao;
	//At least two decimals, so the best time Substrings below always fit
	const string bestTimeFormat = "0.00######";
	void Start(){
		loadingScreen.SetActive(false);
		blockingIMG.gameObject.SetActive (false);
		theDB = FindObjectOfType<Player_DB> ();
		InitializeLevelStats();
	}

	public void ApplyLevel(int i){
		//Only check if the level is unlocked before applying the level choice index, then start the game

		if(levelDetails[i].isUnlocked){
			theDB.levelChoice = i;
			blockingIMG.gameObject.SetActive(true);
			LoadSelectedLevel ();
		}	
	}

	public void InitializeLevelStats(){
			
		for(int i = 0; i < levelDetails.Length;i++){
			if(i == 0){		//First level, we dont read from playerprefs since its auto unlocked
				for(int j=0;j<3;j++){
					levelDetails[i].Stars[j].gameObject.SetActive(false);
				}

				//Get stars and best time from playerprefs
				int	tempStar = PlayerPrefs.GetInt(levelDetails[i].levelStarsPF);
				float tempBest = PlayerPrefs.GetFloat(levelDetails[i].levelBestTime);

				//Set up stars
				for(int j=0; j<tempStar; j++){
					levelDetails[i].Stars[j].gameObject.SetActive(true);
				}
				//Set up time
				if(tempBest == 0){	//No time set
					levelDetails[i].bestTimeText.text = "-- : -- : --";
				}else if(tempBest >= 0){	//Have time
					if(tempBest < 10){		//Less than 10 seconds
						levelDetails[i].bestTimeText.text = "00 : 0" + tempBest.ToString(bestTimeFormat).Substring(0,1) + " : " + tempBest.ToString(bestTimeFormat).Substring(2,2);
					}else if(tempBest < 60){	//Less than 60 seconds, but more than 10 seconds
						levelDetails[i].bestTimeText.text = "00 : " + tempBest.ToString(bestTimeFormat).Substring(0,2) + " : " + tempBest.ToString(bestTimeFormat).Substring(3,2);
					}else{		//Minutes...
						int minutes = (int)tempBest/60;
						int secs = (int)tempBest%60;

						if(minutes < 10){	//min is single digit
							if(secs < 10){		//sec is single digit
								levelDetails[i].bestTimeText.text = "0" + minutes.ToString() + " : 0" + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}else{				//sec is double digit
								levelDetails[i].bestTimeText.text = "0" + minutes.ToString() + " : " + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}
						}else{				//min is double digit
							if(secs < 10){		//sec is single digit
								levelDetails[i].bestTimeText.text = minutes.ToString() + " : 0" + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}else{				//sec is double digit
								levelDetails[i].bestTimeText.text = minutes.ToString() + " : " + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}
						}


					}
				}
				//Autounlock as we dont read from PP
				levelDetails[i].isUnlocked = true;

			}else if(i >= 1){
				//ALL OTHER LEVELS = read from PP since they need to unlock and stuffs
				int	tempStar = PlayerPrefs.GetInt(levelDetails[i].levelStarsPF);
				float tempBest = PlayerPrefs.GetFloat(levelDetails[i].levelBestTime);

				for(int j=0;j<3;j++){
					levelDetails[i].Stars[j].gameObject.SetActive(false);
				}
				for(int j=0; j<tempStar; j++){
					levelDetails[i].Stars[j].gameObject.SetActive(true);
				}

				//Set up time
				if(tempBest == 0){	//No time set
					levelDetails[i].bestTimeText.text = "-- : -- : --";
				}else if(tempBest > 0){	//Have time
					if(tempBest < 10){		//Less than 10 seconds
						levelDetails[i].bestTimeText.text = "00 : 0" + tempBest.ToString(bestTimeFormat).Substring(0,1) + " : " + tempBest.ToString(bestTimeFormat).Substring(2,2);
					}else if(tempBest < 60){	//Less than 60 seconds, but more than 10 seconds
						levelDetails[i].bestTimeText.text = "00 : " + tempBest.ToString(bestTimeFormat).Substring(0,2) + " : " + tempBest.ToString(bestTimeFormat).Substring(3,2);
					}else{		//Minutes...
						int minutes = (int)tempBest/60;
						int secs = (int)tempBest%60;

						if(minutes < 10){	//min is single digit
							if(secs < 10){		//sec is single digit
								levelDetails[i].bestTimeText.text = "0" + minutes.ToString() + " : 0" + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}else{				//sec is double digit
								levelDetails[i].bestTimeText.text = "0" + minutes.ToString() + " : " + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}
						}else{				//min is double digit
							if(secs < 10){		//sec is single digit
								levelDetails[i].bestTimeText.text = minutes.ToString() + " : 0" + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}else{				//sec is double digit
								levelDetails[i].bestTimeText.text = minutes.ToString() + " : " + secs.ToString() + " : " + (tempBest % 1).ToString(bestTimeFormat).Substring(2,2);
							}
						}
					}
				}


				//Changes from locked to unlocked state
				if(PlayerPrefs.GetInt(levelDetails[i].levelUnlockPF) == 1){
					//Unlocked
					levelDetails[i].isUnlocked = true;
					levelDetails[i].lockImage.gameObject.SetActive(false);
					levelDetails[i].levelNum.gameObject.SetActive(true);
				}else{
					//Locked
					levelDetails[i].isUnlocked = false;
					levelDetails[i].lockImage.gameObject.SetActive(true);
					levelDetails[i].levelNum.gameObject.SetActive(false);
				}
			}		
		}
	}


	public void LoadSelectedLevel(){
		loadingScreen.SetActive(true);

		loadingTipTxt.text = allTips[Random.Range(0,allTips.Length)];

		StartCoroutine (LoadAsynchronously("Main_Game"));
	}

	IEnumerator LoadAsynchronously(string levelName){

		ao = SceneManager.LoadSceneAsync (levelName);

		while(!ao.isDone){
			loadingBar.fillAmount = ao.progress;    


			yield return null;
		}
	}
}
