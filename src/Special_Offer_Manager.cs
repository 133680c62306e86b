using UnityEngine;

// Shows the special offer window while the offer is unbought , and picks the first locked bike it gives away.
public class Special_Offer_Manager : MonoBehaviour {

	public GameObject offerWindow;
	public string specialOfferBike = "None";

	void Start () {
		if(PlayerPrefs.GetInt("UL_Harley") == 0){
			specialOfferBike = "Harley";
		}else if(PlayerPrefs.GetInt("UL_Duke") == 0){
			specialOfferBike = "Duke";
		}else if(PlayerPrefs.GetInt("UL_R1") == 0){
			specialOfferBike = "R1";
		}else{
			specialOfferBike = "None";
		}

		//ADS_OFF is set once the offer (or remove ads) is bought
		SetOfferWindowOn(PlayerPrefs.GetInt("ADS_OFF") == 0);
	}

	public void SetOfferWindowOn(bool flag){
		offerWindow.SetActive(flag);
	}
}
