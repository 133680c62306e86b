/*
 * Registers the device with a server once, fetches exit-ad campaigns, and downloads each campaign
 * image into the shared Sprite_Saver instance. Start reads a saved game id from PlayerPrefs; with
 * none, it posts device details to phpURLUserData, saves the returned gameId, and then continues
 * anyway. ContinueSendingData posts that id to UrlGetCampaign only while Sprite_Saver's s1 sprite
 * is still unset. WaitForRequest1 fills parallel per-campaign arrays plus three fixed slots, and
 * it starts one download coroutine per image; each writes its sprite whenever it finishes, in no
 * fixed order. ClickExitAd reports the creative at Sprite_Saver.currentIndex to clickCounterURL.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class Exit_Ads : MonoBehaviour {

	[Header("Insert PHP URL For User Data!")]
	public string phpURLUserData;

	[Header("Insert URL For Get Campaign")]
	public string UrlGetCampaign;

	[Header("API for click counter")]
	public string clickCounterURL;

	/// <summary>
	/// Comes from PlayerPrefs or from the registration response, and is sent to the campaign
	/// request.
	/// </summary>
	public  string gameid;

	public string imageurl1;
	public string imageurl2;
	public string imageurl3;

	public string imageLinkUrl1;
	public string imageLinkUrl2;
	public string imageLinkUrl3;

	/// <summary>
	/// imageURLs, imageLinkURLs and creativeID are parallel arrays indexed by campaign position;
	/// WaitForRequest1 sizes them to the campaign count.
	/// </summary>
	public string[] imageURLs;

	public string[] imageLinkURLs;

	public string[] creativeID;

	[Header("API Key")]
	public string ApiKey = "YOUR_API_KEY";
	/// <summary>
	/// PlayerPrefs key under which the game id is kept between sessions.
	/// </summary>
	public string gameIDPP = "gameID_pref";

	int adCount;
	string jsonData1;
	string jsonData;
    // Use this for initialization
    public void Start()
    {
        
        gameid = PlayerPrefs.GetString(gameIDPP);

        // A saved id skips device registration and goes straight to the campaign request.
        if (gameid != string.Empty)
        {
            ContinueSendingData();
            return;
        }
        WWWForm form = new WWWForm();

        string user_Type = "1";

		string deviceID = SystemInfo.deviceUniqueIdentifier;

		string deviceName = SystemInfo.deviceModel;

		string deviceRAM = SystemInfo.systemMemorySize.ToString();

		string deviceOS = SystemInfo.operatingSystem;




		form.AddField ("apiKey", ApiKey);
		form.AddField ("deviceId", deviceID);
		form.AddField ("deviceName", deviceName);
		form.AddField ("ramSize", deviceRAM);
		form.AddField ("osVersion", deviceOS);
		form.AddField ("userType", user_Type);

		WWW www = new WWW (phpURLUserData, form);

		// Registration runs as a coroutine, so Start returns before the id arrives.
		StartCoroutine (WaitForRequest (www));

	}
	IEnumerator WaitForRequest(WWW www)
	{

		yield return www;

		// check for errors
		if (www.error == null) {

			JSONNode m_str = JSON.Parse (www.text);

			gameid = (string)m_str ["gameId"];
			PlayerPrefs.SetString(gameIDPP, gameid);

		}
		// Runs on failure too; gameid then keeps whatever it held before.
		ContinueSendingData ();

	}

	void ContinueSendingData(){
		WWWForm Getfrom = new WWWForm ();

		string Rfrom = "android";

		string gid = ""+gameid;
		Getfrom.AddField ("gameId", gid);
		Getfrom.AddField ("requestFrom", Rfrom);
        // Once the first fixed sprite exists, later calls send no campaign request.
        if (Sprite_Saver._Instance.s1 == null) {
            Debug.Log("Downloaded Exit Ads");
            WWW www1 = new WWW(UrlGetCampaign, Getfrom);
            StartCoroutine(WaitForRequest1(www1));
        }

	}
	IEnumerator WaitForRequest1(WWW www2)
	{

		yield return www2;

		// check for errors
		if (www2.error == null) {
			Debug.Log ("No Errors Here---- ! " + www2.text);
			jsonData=www2.text;


			JSONNode m_str = JSON.Parse (jsonData);

			// Campaign fields are read by position: 3 is the click link, 4 the creative id, 5 the
			// image URL.
			// With fewer than three campaigns the missing ones stay null, so they are skipped below.
			imageurl1 = m_str.Count > 0 ? m_str [0] [5].ToString () : null;
			imageurl2 = m_str.Count > 1 ? m_str [1] [5].ToString () : null;

			imageurl3 = m_str.Count > 2 ? m_str [2] [5].ToString () : null;

			imageLinkUrl1 = m_str.Count > 0 ? m_str [0] [3].ToString () : null;
			imageLinkUrl2 = m_str.Count > 1 ? m_str [1] [3].ToString () : null;
			imageLinkUrl3 = m_str.Count > 2 ? m_str [2] [3].ToString () : null;

			// The Sprite_Saver arrays are replaced with new ones of this size, so any sprites
			// stored there before are dropped.
			adCount = m_str.Count;


			imageURLs = new string [adCount];

			imageLinkURLs = new string[adCount];

			creativeID = new string [adCount];

			Sprite_Saver._Instance.spriteCount = adCount;
			Sprite_Saver._Instance.sLinks = new string[adCount];
			Sprite_Saver._Instance.s = new Sprite[adCount];

			for (int i = 0; i < adCount; i++) {
				imageURLs [i] = m_str [i] [5].ToString ();
				imageLinkURLs [i] = m_str [i] [3].ToString ();
				creativeID [i] = m_str [i] [4].ToString ();
				if (imageLinkURLs [i] != null) {
					// Drops the first and last character; for example, the four-character text
					// "ab" in quotes becomes ab.
					imageLinkURLs [i] = imageLinkURLs [i].Substring (1, imageLinkURLs [i].Length - 2);
					Sprite_Saver._Instance.sLinks [i] = imageLinkURLs [i];
				}
				if (imageURLs [i] != null) {

					// Two steps that drop the first and then the last character, with the same
					// result as the single Substring above.
					imageURLs [i] = imageURLs [i].Substring (1, imageURLs [i].Length - 1);
					imageURLs [i] = imageURLs [i].Substring (0, imageURLs [i].Length - 1);

					// Downloads run concurrently, so slot i of Sprite_Saver.s stays null until its
					// own download ends.
					StartCoroutine (downloadImg (imageURLs [i], i));



				}
				if (creativeID [i] != null) {
					creativeID [i] = creativeID [i].Substring (1, creativeID [i].Length - 1);
					creativeID [i] = creativeID [i].Substring (0, creativeID [i].Length - 1);
				} 

			}
			// The first three link and image values also go to the fixed s1Link..s3Link and s1..s3
			// slots.
			if(imageLinkUrl1 != null){
				imageLinkUrl1 = imageLinkUrl1.Substring (1, imageLinkUrl1.Length - 1);
				imageLinkUrl1 = imageLinkUrl1.Substring (0, imageLinkUrl1.Length - 1);
				Sprite_Saver._Instance.s1Link = imageLinkUrl1;
			}
			if(imageLinkUrl2 != null){
				imageLinkUrl2 = imageLinkUrl2.Substring (1, imageLinkUrl2.Length - 1);
				imageLinkUrl2 = imageLinkUrl2.Substring (0, imageLinkUrl2.Length - 1);
				Sprite_Saver._Instance.s2Link = imageLinkUrl2;
			}
			if(imageLinkUrl3 != null){
				imageLinkUrl3 = imageLinkUrl3.Substring (1, imageLinkUrl3.Length - 1);
				imageLinkUrl3 = imageLinkUrl3.Substring (0, imageLinkUrl3.Length - 1);
				Sprite_Saver._Instance.s3Link = imageLinkUrl3;
			}


			if (imageurl1 != null) {
				imageurl1 = imageurl1.Substring(1,imageurl1.Length-1);
				imageurl1 = imageurl1.Substring(0,imageurl1.Length-1);
				StartCoroutine (downloadImg1 (imageurl1));
			}
			if (imageurl2 != null) {
				imageurl2 = imageurl2.Substring(1,imageurl2.Length-1);
				imageurl2 = imageurl2.Substring(0,imageurl2.Length-1);
				StartCoroutine (downloadImg2 (imageurl2));
			}
			if (imageurl3 != null) {
				imageurl3 = imageurl3.Substring(1,imageurl3.Length-1);
				imageurl3 = imageurl3.Substring(0,imageurl3.Length-1);
				StartCoroutine (downloadImg3 (imageurl2));
			}

		}

	}

	/// <summary>
	/// Loads the image at imageurl1 and stores it as Sprite_Saver.s1.
	/// </summary>
	IEnumerator downloadImg1(string url){
		
		// The 1x1 size is only a placeholder; LoadImageIntoTexture resizes the texture to the
		// downloaded image.
		Texture2D texture = new Texture2D (1, 1);


		WWW www = new WWW (imageurl1);
		yield return www;
		// A failed download stores no sprite, so s1 stays null and a later start asks for campaigns again.
		if (www.error != null) yield break;


		if (www != null) {
			www.LoadImageIntoTexture (texture);
		}



		// The sprite covers the whole texture with its pivot at the centre.
		Sprite sprite1 = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
		Sprite_Saver._Instance.s1 = sprite1;

	}
	/// <summary>
	/// Loads the image at imageurl2 into Sprite_Saver.s2.
	/// </summary>
	IEnumerator downloadImg2(string url){

		Texture2D texture = new Texture2D (1, 1);


		WWW www = new WWW (imageurl2);
		yield return www;
		if (www.error != null) yield break;


		if (www != null) {
			www.LoadImageIntoTexture (texture);
		}



		Sprite sprite2 = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
		Sprite_Saver._Instance.s2 = sprite2;

	}
	/// <summary>
	/// Loads the image at imageurl3 into Sprite_Saver.s3.
	/// </summary>
	IEnumerator downloadImg3(string url){

		Texture2D texture = new Texture2D (1, 1);


		WWW www = new WWW (imageurl3);
		yield return www;
		if (www.error != null) yield break;


		if (www != null) {
			www.LoadImageIntoTexture (texture);
		}



		Sprite sprite3 = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
		Sprite_Saver._Instance.s3 = sprite3;

	}


	/// <summary>
	/// Writes into Sprite_Saver.s at index, which must lie within the array that WaitForRequest1
	/// created.
	/// </summary>
	IEnumerator downloadImg(string url,int index) {
		Texture2D texture = new Texture2D (1, 1);
		

		WWW www = new WWW (url);
		yield return www;
		if (www.error != null) yield break;
		

		if (www != null) {
			www.LoadImageIntoTexture (texture);
		}



		Sprite sprite = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
		Sprite_Saver._Instance.s[index] = sprite;

	}
	/// <summary>
	/// Does nothing until campaigns have arrived and the creative at the shown index is set.
	/// </summary>
	public void ClickExitAd(){



		
		WWWForm Getfrom = new WWWForm ();


		string Rfrom = "android";

		string gid = ""+gameid;

		// Reports the creative currently on screen; nothing before campaigns have arrived.
		if (Sprite_Saver._Instance.currentIndex < creativeID.Length && creativeID [Sprite_Saver._Instance.currentIndex] != null) {
			Getfrom.AddField ("creativeId", creativeID [Sprite_Saver._Instance.currentIndex]);
			Getfrom.AddField ("requestFrom", Rfrom);
			WWW www1 = new WWW (clickCounterURL, Getfrom);
			StartCoroutine (WaitForRequestCounter (www1));

		}

	}
	/// <summary>
	/// Waits for the click report, and the reply is not read.
	/// </summary>
	IEnumerator WaitForRequestCounter(WWW www)
	{

		yield return www;

		// check for errors
		if (www.error == null) {

		}

	}

}
