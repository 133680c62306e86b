/*
 * Tracks the player's progress along referencePath's nodes, ends the race at endIndex, and
 * respawns the player after a fall. The race runs backward when endIndex is below startIndex.
 * currentIndex moves as the player enters Player_Path triggers whose names carry a node number
 * after five characters. Update checks for completion every frame; CompleteRace shows game over,
 * or after a timeout it slows time and offers a rewarded screen, which RewardedEndRace then closes
 * normally. Player_CP checkpoints add time through Rank_Manager once each.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class playerPosition : MonoBehaviour {

	public AI_Path referencePath;
	/// <summary>
	/// Index of the next node the player is expected to reach.
	/// </summary>
	public int currentIndex;

	[HideInInspector]
	public float lastTop;
	public float fallHieght;
	BikeControl playerBC;

	[Header ("Enter if you want to start", order = 1)]
	[Space(-12, order = 2)]
	[Header ("from a custom start point ", order = 3)]
	public int startIndex;
	[Header ("to a custom end point",  order = 4)]
	public int endIndex;
	public bool reverseRace = false;

	public Menu_Manager mm;
	Rank_Manager rm;
	public bool completedRace;
	[HideInInspector]
	public bool timedOut = false;

	Player_Bonuses myPB;

	public AudioSource cpAS;


	/// <summary>
	/// InitializeValues needs mm assigned, because it reads Rank_Manager from it.
	/// </summary>
	void Start () {
		
		InitializeValues ();
		playerBC = GetComponent<BikeControl> ();
		myPB = GetComponent<Player_Bonuses> ();
	}

	// Update is called once per frame
	void Update () {

		Debug.DrawRay (transform.position, Vector3.down * fallHieght, Color.black);

		// Forward races complete once currentIndex reaches endIndex (start 0, end 10: at 10);
		// reverse races complete once it drops below endIndex.
		if (!reverseRace){
			if (currentIndex < endIndex) {
				completedRace = false;
			} else {
				CompleteRace ();
			}
		} else if (reverseRace) {
			if (currentIndex >= endIndex) {
				completedRace = false;
			} else {
				CompleteRace ();
			}
		}
		ResetOnFalling ();
	}

	void ResetOnFalling(){
		// Example: with lastTop 5 and fallHieght 10, a y of -6 gives -11, which is below -10, so
		// the player is reset.
		if (transform.position.y - lastTop < -fallHieght) {
			gameObject.SetActive (false);

			Debug.Log ("Resetted the player due to hieght falling, lastY = " + lastTop + " currentY = " + transform.position.y);

			if (!reverseRace) {
				// Respawns one node behind, one unit up, facing the node ahead; before the first node
				// is passed, on that node. Needs currentIndex up to node count minus 2.
				transform.position = referencePath.nodes [Mathf.Max (currentIndex - 1, 0)].position + new Vector3 (0, 1, 0);
				transform.LookAt (referencePath.nodes [currentIndex + 1]);
			} else {
				// One node higher in index, clamped to the last node, facing the node before; this
				// needs currentIndex of at least 1.
				transform.position = referencePath.nodes [Mathf.Min (currentIndex + 1, referencePath.nodes.Length - 1)].position + new Vector3 (0, 1, 0);
				transform.LookAt (referencePath.nodes [currentIndex - 1]);
			}
			// Resetting the reference height keeps the check from firing again on the next frame.
			lastTop = transform.position.y;
			gameObject.SetActive (true);
		}

	}
	/// <summary>
	/// Does the same respawn as a fall, without any height check.
	/// </summary>
	public void ForcedResetPosition(){
		gameObject.SetActive (false);
		if (!reverseRace) {
			transform.position = referencePath.nodes [Mathf.Max (currentIndex - 1, 0)].position + new Vector3 (0, 1, 0);
			transform.LookAt (referencePath.nodes [currentIndex + 1]);
		} else {
			transform.position = referencePath.nodes [Mathf.Min (currentIndex + 1, referencePath.nodes.Length - 1)].position + new Vector3 (0, 1, 0);
			transform.LookAt (referencePath.nodes [currentIndex - 1]);
		}
		lastTop = transform.position.y;
		gameObject.SetActive (true);
	}
	public void InitializeValues(){
		rm = mm.GetComponent<Rank_Manager> ();
		currentIndex = startIndex;

		// The direction comes only from the order of the two indices.
		if (endIndex < startIndex){
			reverseRace = true;
		}else {
			reverseRace = false;
		}
		transform.position = referencePath.nodes [startIndex].position;
		if (!reverseRace) {
			// Faces two nodes ahead, so startIndex plus 2, or minus 2 when reversed, must be a
			// valid node.
			transform.LookAt (referencePath.nodes [startIndex + 2]);
		} else if (reverseRace) {
			transform.LookAt (referencePath.nodes [startIndex - 2]);
		}
		lastTop = transform.position.y;
	}

	void OnTriggerEnter(Collider col){

		if (col.tag == "Player_Path" && !completedRace) {
			if (!reverseRace) {
				// Example: a trigger named Point12 yields 12; a name without digits after five
				// characters makes int.Parse throw.
				string index = col.gameObject.name.Substring (5);
				// Only nodes at or past currentIndex count, so skipping ahead jumps the index (at
				// 4, entering node 6 gives 7), and going back to earlier nodes changes nothing.
				if (int.Parse (index) >= currentIndex) {
					currentIndex = int.Parse (index) + 1;
				}
			} else if (reverseRace) {
				string index = col.gameObject.name.Substring (5);
				if (int.Parse (index) < currentIndex) {
					currentIndex = int.Parse (index) - 1;
				}
			}
			lastTop = transform.position.y;
		}
		if (col.tag == "Player_CP") {
			//Play CP SOUND HERE
			cpAS.Play ();
			rm.IncreaseCPTime (mm.allLevels [mm.currentLevelIndex].timePerCP);
			// CP VFX SHOWTEXT HERE
			myPB.ShowCPText ("+" + mm.allLevels [mm.currentLevelIndex].timePerCP + "s");
			mm.checkPointsPassed++;
			// Disabling the collider makes each checkpoint award its time once.
			col.GetComponent<Collider> ().enabled = false;
		}
	}
	public void CompleteRace(){
		if (!timedOut) {
			if (!completedRace) {
				playerBC.activeControl = false;
				mm.ShowGameOverScreen();
				completedRace = true;
			}
		} else if (timedOut && !completedRace) {
			playerBC.activeControl = false;
			// Nearly freezes the game while the rewarded screen is shown.
			Time.timeScale = 0.02f;
			mm.EnableRewardedScreen (true);
			completedRace = true;
		}
	}
	/// <summary>
	/// Clearing both flags sends CompleteRace into the normal game-over branch.
	/// </summary>
	public void RewardedEndRace(){
		timedOut = false;
		completedRace = false;
		CompleteRace ();
	}
}
