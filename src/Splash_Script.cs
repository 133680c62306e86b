using UnityEngine;

/// <summary>
/// Spins theO up, slows it once theTimer runs out, then shows the tap prompt; a repeat visit skips
/// straight on.
/// </summary>
public class Splash_Script : MonoBehaviour {

	//The rotating thingy
	public Transform theO;

	//Rotation Speed
	public float rotSpeed = 1;

	//Dust Thing
	public ParticleSystem theDust;

	//Animator
	public Animator theSplashAnime;

	//Some Conditional Things.
	private bool calledOnce;

	//Next Canvas
	public GameObject normalCanvas;

	//This canvas
	public GameObject thisCanvas;

	//Our BGSoundthing
	public AudioSource bgSound;

	//Loadtime sound
	public AudioSource bikeRaceSound;

	//Tap to do things
	public GameObject tapToStart;

	//Assignment Time :P
	private Player_DB thePDB;

	//Timers
	private float theTimer = 3;

	// Use this for initialization
	void Start () {

		//Assigning.
		if(thePDB == null){

			// Player_DB must exist in the scene, since Start reads shownSplash from it right
			// after.
			thePDB = FindObjectOfType<Player_DB>();
		}

		//Conditional.
		if(thePDB.shownSplash == true){

			//To go.
			TapToStart();
		}

	} //


	void  Update () {

		//Sound Stuffs.
		if(theSplashAnime.GetCurrentAnimatorStateInfo(0).IsName("End") && !calledOnce){
			//Playing Sound.
			bikeRaceSound.Play();

			//Done
			calledOnce = true;
		}

		//Doing The Things.
		if(calledOnce == true){


			#region Timing Things.
			// theTimer counts down three seconds of spin-up, then rests at zero while rotSpeed
			// eases toward 0 at 40 per second.
			if(theTimer > 0){

				theTimer -= Time.deltaTime;
			}
			else if(theTimer <= 0){

				theTimer = 0;

				//rotcounter
				rotSpeed = Mathf.MoveTowards(rotSpeed, 0, Time.deltaTime * 40);
			}
			#endregion

			//Now we do everything.

			theDust.gameObject.SetActive(true);

			//Pitch 
			bikeRaceSound.pitch = rotSpeed / 50;

			// Turns at rotSpeed * 40 degrees per second; the pitch above follows rotSpeed / 50, so
			// 100 gives pitch 2.
			theO.transform.eulerAngles += new Vector3(0, 0, rotSpeed * Time.deltaTime * 40);

			ParticleSystem.EmissionModule em = theDust.emission;
			em.rateOverTime = rotSpeed;

			// rotSpeed rises by one per frame up to 100, so at 60 frames per second it peaks in
			// under two seconds. The activeSelf check makes the prompt and bgSound start only
			// once.
			if(rotSpeed < 100 && theTimer > 0){

				rotSpeed ++;

			}
			else if(theTimer <= 0 && rotSpeed < 10 && tapToStart.activeSelf == false){

				//Tap to.
				tapToStart.SetActive(true);

				//Audio on.
				bgSound.Play();

			}

		}//calledonce.

	} //Update.


	//Move next.
	public void TapToStart(){


		//Sound Stuffs.
		bikeRaceSound.Stop();

		//Next Canvas.
		normalCanvas.SetActive(true);

		//Close this.
		thisCanvas.SetActive(false);

		//Record.
		thePDB.shownSplash = true;

	} //


} //Class.
