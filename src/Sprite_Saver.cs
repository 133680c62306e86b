using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode too, so Awake and Start also fire in the editor, not only in play.
/// </summary>
[ExecuteInEditMode]
public class Sprite_Saver : MonoBehaviour {

	//Sprite
	public Sprite s1;

	//Sprite
	public Sprite s2;

	//Sprite
	public Sprite s3;

	//String
	public string s1Link;

	//String
	public string s2Link;

	//String
	public string s3Link;

	//Sprite
	public Sprite [] s;

	//Strings
	public string [] sLinks;

	//int
	public int spriteCount = 0;

	//Sprite
	public Sprite currentSprite;

	//String
	public string currentLink;

	//Int
	public int currentIndex = 0;

	//Sprite
	public Sprite defaultSprite;

	//String
	public string defaultURL;

	//Instance
	public static Sprite_Saver _Instance;

	//Creating Instance
	void Awake(){

		// A second copy, such as one met after a scene load, removes its whole GameObject at once,
		// so _Instance stays the first one.
		if(_Instance){

			//We destroy the gameObject if there already is an instance of it in our scene.
			//reason is "only one instance of this class should be there"
			DestroyImmediate(this.gameObject);
		}
		else{
			//We set it to not get destroyed in case of we go to another scene
			DontDestroyOnLoad(this.gameObject);

			//We set this script as the instance
			_Instance = this;	
		}

	}

	// Use this for initialization
	void Start () 
	{

		//Keeping the class alive.
		DontDestroyOnLoad(this.gameObject);


	} //Start.


	//Getting Exit Sprite
	public void getExitSprite(){

		// Integer Random.Range excludes the top, so the index runs from 0 to spriteCount - 1; with
		// spriteCount 3 it picks 0, 1 or 2.
		int currentIndexSlot = Random.Range (0, spriteCount);

		if(s.Length > currentIndexSlot){

			currentSprite = s [currentIndexSlot];

			currentLink = sLinks [currentIndexSlot];

			currentIndex = currentIndexSlot;
		}
		else{}

		// When no sprite has been picked yet or the chosen slot is empty, the defaults fill both
		// the sprite and the link.
		if(currentSprite == null){
			currentSprite = defaultSprite;

			currentLink = defaultURL;
		}

	}//getExitSprite

} //class.
