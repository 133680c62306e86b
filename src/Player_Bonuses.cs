using UnityEngine;
using UnityEngine.UI;

// Shows bonus texts like "+10s" over the player's bike for a moment.
public class Player_Bonuses : MonoBehaviour {

	public Text cpText;
	public float showTime = 1.5f;

	public void ShowCPText(string s){
		cpText.text = s;
		cpText.gameObject.SetActive(true);
		Invoke("HideCPText", showTime);
	}

	void HideCPText(){
		cpText.gameObject.SetActive(false);
	}
}
