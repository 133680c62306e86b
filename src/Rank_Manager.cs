using UnityEngine;
using UnityEngine.UI;

// Counts the race time and the time left , and shows the player's rank among the AI racers.
public class Rank_Manager : MonoBehaviour {

	public playerPosition thePlayer;
	public AI_Movement[] aiRacers;

	public Text raceTimeText;
	public Text timeLeftText;
	public Text rankText;

	public float raceTime;
	public float timeLeft;
	public int currentRank = 1;

	public void IncreaseCPTime(float t){
		timeLeft += t;
	}

	void Update () {
		raceTime += Time.deltaTime;
		timeLeft -= Time.deltaTime;

		//Every AI racer that finished or is further along is ahead of the player
		currentRank = 1;
		foreach(AI_Movement ai in aiRacers){
			if(ai.completedRace || ai.currentIndex > thePlayer.currentIndex){
				currentRank++;
			}
		}

		if(timeLeft <= 0){
			timeLeft = 0;
			enabled = false;
			thePlayer.timedOut = true;
			thePlayer.CompleteRace();
		}

		raceTimeText.text = raceTime.ToString("0.00");
		timeLeftText.text = timeLeft.ToString("0.0");
		rankText.text = currentRank + "/" + (aiRacers.Length + 1);
	}
}
