/*
 * Runs the main menu: on start it grants a one-time coin bonus, restores music, sound and control
 * choices from PlayerPrefs, reports a money achievement and may open the garage at once. After
 * that, the public methods act as button handlers that show or hide panels, open links and flip
 * settings. The three setting bools are shared state: Update mirrors two of them onto the music
 * and sound objects each frame, and the toggle methods write the matching PlayerPrefs key, where 1
 * means off (or tilt) and 0 means on (or touch).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main_Menu_Manger : MonoBehaviour {

	public string 	moreGamesURL;
	public string 	adGameURL;

	public GameObject 	settingsDialogue;

	public GameObject        iapDialogue;

	public GameObject 	exitPromptScreen;
	public Animator 	garageAnime;
	public GameObject 	garageOBJ;
	private bool 		musicOn = true;
	private bool 		soundOn = true;
	private bool 		tchControls = true;

	[Header("Names for playerPrefs for remembering user choices")]
	public string    PP_Music;
	public string    PP_Sound;
	public string    PP_Controls;

	public Animator musicAnime;
	public Animator soundAnime;

	public Color onColor;
	public Transform musicBTN;
	public Transform soundBTN;

	public Button controlsButton;
	public Sprite tiltSprite;
	public Sprite tchSprite;

	public GameObject    musicObjs;
	public GameObject    soundObjs;

	public Info_Prompter theIP;
	public AudioSource mmSound;

	public GameObject videoAdUnavailUI;
	public GameObject privacyPolicyObj;

	public Text versionText;
	public Image exitAdImg;

	public GameObject GDPRConcent;

	// Use this for initialization
	void Start () {
		// An unset key reads as 0, so the 200 coins are added only on the first run; setting
		// FIR_TIME to 1 afterwards stops repeats.
		if(PlayerPrefs.GetInt("FIR_TIME") == 0){
			int tempP = PlayerPrefs.GetInt ("PL_Money");
			tempP += 200;
			PlayerPrefs.SetInt ("PL_Money", tempP);

			PlayerPrefs.SetInt ("FIR_TIME", 1);

		}

		ShowIAP(false);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		ShowVideoAdWarning (false);

		//Music
		if(PlayerPrefs.GetInt(PP_Music) == 1){
			musicOn = false;

			musicBTN.Find("Image").GetComponent<Image>().color = Color.white;
			musicBTN.Find("Image").transform.localPosition = new Vector3(52,0.3f,0);
			musicBTN.Find("Text").GetComponent<Text>().color = Color.white;
			musicBTN.Find("Text (1)").GetComponent<Text>().color = Color.black;
		}else if(PlayerPrefs.GetInt(PP_Music) == 0){
			musicOn = true;
		}

		//Sound
		if(PlayerPrefs.GetInt(PP_Sound) == 1){
			soundOn = false;

			soundBTN.Find("Image").GetComponent<Image>().color = Color.white;
			soundBTN.Find("Image").transform.localPosition = new Vector3(52,0.3f,0);
			soundBTN.Find("Text").GetComponent<Text>().color = Color.white;
			soundBTN.Find("Text (1)").GetComponent<Text>().color = Color.black;
		}else if(PlayerPrefs.GetInt(PP_Sound) == 0){
			soundOn = true;
		}

		//Controls
		if(PlayerPrefs.GetInt(PP_Controls) == 1){
			tchControls = false;
			controlsButton.image.sprite = tiltSprite;
		}else if(PlayerPrefs.GetInt(PP_Controls) == 0){
			tchControls = true;
		}

		ShowSettings (false);
		versionText.text = "v " + Application.version;
		exitPromptScreen.gameObject.SetActive (false);


		// PL_KC is set to 1 before reporting, so progress is sent only on the first start with at
		// least 30000 money, whatever the callback's result.
		if(PlayerPrefs.GetInt("PL_Money") >= 30000 && PlayerPrefs.GetInt("PL_KC") == 0){
			PlayerPrefs.SetInt ("PL_KC", 1);

			Social.ReportProgress(myAchievements.achievement_kaching, 100.0f, (bool success) => {
				if(success){
					Debug.Log("Completed Achievement KA CHING!");
				}
			});
		}

		// When an Info_Prompter is found and asks for it, the garage opens through PlaySimple,
		// which skips the interstitial that Play shows.
		theIP = FindObjectOfType<Info_Prompter>();
		if(theIP != null && theIP.goDirectlyToGarage){
			Debug.Log("Going directly to garage !");
			PlaySimple();
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so ToggleMusic and ToggleSound only need to flip the flags for the
		// objects to follow.
		musicObjs.SetActive(musicOn);
		soundObjs.SetActive(soundOn);
	}


	public void Play(){
		garageOBJ.SetActive(true);
		garageAnime.Play("Menu_Garage_Opening");

		if(adMobManager.myAdmobInstance != null){
            
			adMobManager.myAdmobInstance.ShowInterAdPlay ();
		}
	}

	void PlaySimple(){
		garageOBJ.SetActive(true);
		garageAnime.Play("Menu_Garage_Opening");

	}

	public void MoreGames(){
		Application.OpenURL(moreGamesURL);
	}

	public void ShowSettings(bool flag){
		settingsDialogue.SetActive(flag);
	}

	public void ShowIAP(bool flag){
		iapDialogue.SetActive (flag);
	}

	/// <summary>
	/// The exit image and link are refreshed from Sprite_Saver both when showing and when hiding,
	/// so ExitAdURL opens the link from the latest call. Menu sound is disabled while the prompt is
	/// up.
	/// </summary>
	public void ShowExitPromptScreen(bool flag){
		if(flag){
			mmSound.enabled = false;
			
			if(adMobManager.myAdmobInstance != null){
				adMobManager.myAdmobInstance.ShowInterAdExit ();
			}
		}else{
			mmSound.enabled = true;
		}


		Sprite_Saver ss = Sprite_Saver._Instance;	//Singleton, quicker to call
		ss.getExitSprite();
		exitAdImg.sprite = ss.currentSprite;
		adGameURL = ss.currentLink;

		exitPromptScreen.gameObject.SetActive (flag);
	}

	public void ConfirmExit(){
		Application.Quit ();
	}

	public void GiveMoney(){
		int tempMoney = PlayerPrefs.GetInt ("PL_Money");
		tempMoney += 10000;
		PlayerPrefs.SetInt ("PL_Money", tempMoney);
	}


	/// <summary>
	/// Flips the flag first, then stores the new state: on writes 0 and off writes 1, the values
	/// Start reads back.
	/// </summary>
	public void ToggleMusic(){
		musicOn = !musicOn;

		if(musicOn){
			musicAnime.Play("Menu_Toggles_Music_ON");
			PlayerPrefs.SetInt(PP_Music, 0);
		}else if(!musicOn){
			musicAnime.Play("Menu_Toggles_Music_OFF");
			PlayerPrefs.SetInt(PP_Music, 1);
		}
	}

	/// <summary>
	/// Same scheme as ToggleMusic for PP_Sound, reusing the music toggle animation clips.
	/// </summary>
	public void ToggleSound(){
		soundOn = !soundOn;

		if(soundOn){
			soundAnime.Play("Menu_Toggles_Music_ON");
			PlayerPrefs.SetInt(PP_Sound,0);
		}else if(!soundOn){
			soundAnime.Play("Menu_Toggles_Music_OFF");
			PlayerPrefs.SetInt(PP_Sound,1);
		}
	}

	/// <summary>
	/// Touch stores 0 and tilt stores 1, matching the check in Start.
	/// </summary>
	public void ToggleControls(){
		tchControls = !tchControls;

		if(tchControls){
			controlsButton.image.sprite = tchSprite;
			PlayerPrefs.SetInt(PP_Controls,0);
		}else if(!tchControls){
			controlsButton.image.sprite = tiltSprite;
			PlayerPrefs.SetInt(PP_Controls,1);
		}
	}

	public void ExitAdURL(){
		Application.OpenURL(adGameURL);
	}

	public void ShowVideoAdWarning(bool flag){
		videoAdUnavailUI.SetActive (flag);
	}

	public void ShowPPScreen(bool flag){
		privacyPolicyObj.SetActive(flag);
	}

	public void OpenUnityPP(){
		Application.OpenURL ("https://unity3d.com/legal/privacy-policy");
	}

	public void OpenPPCompany(){
		Application.OpenURL ("http://studio.example/privacy-policy.html");
	}

	public void ShowGDPRConcent(){
		GDPRConcent.SetActive (true);
	}


}
