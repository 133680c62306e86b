using UnityEngine;

// Keeps the player's choices across scenes : one instance lives on , a later copy removes itself.
public class Player_DB : MonoBehaviour {

	private static Player_DB _instance;

	public bool showCB;
	public bool shownSplash;
	public int levelChoice;
	public int bikeChoice;
	public int skinChoice;

	void Awake () {
		if(_instance != null && _instance != this){
			Destroy(this.gameObject);
		}else{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
