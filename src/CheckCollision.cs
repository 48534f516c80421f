/*
 * Runs race and chase level rules from the physics callbacks of the object this sits on, branching
 * on the Selected_level value read once at start. Trigger contacts with objects whose names
 * contain "cp", "Final", "BustSpot" or "RoboActivateSpot" count checkpoints and laps, end levels
 * or fill a bust bar. Collisions with named enemy cars build hitVal toward 10, which disables that
 * car and reveals a bust spot. hitOnce and checkPointOnce are cleared again in the exit callbacks;
 * circuitOnce is never cleared. Level endings go through the shared Gameplay_Script_Handler, often
 * after handing the car to AI and waiting two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckCollision : MonoBehaviour {

	/// <summary>
	/// Shared level controller that receives the endings, info messages, AI handoff and player
	/// health updates from this class.
	/// </summary>
	public Gameplay_Script_Handler gsh;
	public Text CollisionsText;
	public Text CircCountText;
	public Text CpText;
	private int selected_level;
	/// <summary>
	/// Damage dealt to the target enemy car: each counted hit adds 0.5, so 20 hits reach the
	/// threshold of 10.
	/// </summary>
	private float hitVal;

	public GameObject BustSpotLvl1;
	public GameObject BustSpotLvl3;
	public GameObject BustSpotLvl9;
	public GameObject EnemyCarHealth;
	public GameObject BustingFiller;

	private bool hitOnce;
	private bool checkPointOnce;
	private bool circuitOnce;

	/// <summary>
	/// Current lap, 1 or 2, shown as "1 / 2" at start.
	/// </summary>
	private int circuitCount = 1;
	private int cpNow;
	private int cpTotal = 22;

	/// <summary>
	/// Set when lap two begins; from then on each checkpoint entered in level 4 is hidden after
	/// counting.
	/// </summary>
	private bool destroyOnFinalCircuit;
	void Start(){

		selected_level = PlayerPrefs.GetInt ("Selected_level",1);
		CircCountText.text = circuitCount + " / 2";

	}
	void OnTriggerEnter(Collider other){

		if (other.transform.name.Contains ("cp")) {

			// Level 4 is the two-lap circuit, so its checkpoints stay active on lap one to be met
			// again; in other levels a touched checkpoint is simply hidden.
			if ( selected_level == 4) {

				// checkPointOnce is cleared in OnTriggerExit, or below when the checkpoint is hidden
				// (a hidden one sends no exit), so a checkpoint counts once per entry even if several
				// trigger colliders overlap.
				if (!checkPointOnce) {

					checkPointOnce = true;

					cpNow++;

				}

				if (destroyOnFinalCircuit) {
					
					cpNow++;
					other.gameObject.SetActive (false);
					checkPointOnce = false;

				}

				CpText.text = cpNow + "/" + cpTotal;
			
			} else {

				other.gameObject.SetActive (false);

			}

		}

		if (other.transform.name.Contains ("Final")) {
			if (selected_level == 2) {
				gsh.EnableAIOnPlayerCar ();
				// The player car is handed to AI, and GetDelay calls LevelFinishPreEvent two
				// seconds later.
				StartCoroutine (GetDelay (2f));
			}
			if (selected_level == 4) {

				// Tested before the lap-one branch so that crossing the line on lap two finishes
				// the race.
				if (circuitCount == 2) {
					gsh.EnableAIOnPlayerCar ();
					StartCoroutine (GetDelay (2f));
					return;
				}

				if (circuitCount == 1) {
					// UpdateCircuitDelayed raises circuitCount only after 0.5 s; circuitOnce keeps
					// further contacts in that gap from starting it again.
					if (!circuitOnce) {
						
						circuitOnce = true;
						StartCoroutine (UpdateCircuitDelayed ());

					}
					return;
				}
			}

			if (selected_level == 5) {
				// The result depends on which robot this component is attached to, not on the line
				// object.
				if (transform.name.Equals ("MyRobo")) {
					gsh.delayedInfoFromOtherCode ("You Won!");
					gsh.level_complete_dailoug ();
					return;
				} else if (transform.name.Equals ("MyRobo2")) {
					gsh.delayedInfoFromOtherCode ("You Lose!");
					gsh.level_fail_dailoug ();
					return;
				}
			}
			if (selected_level == 6) {

				if (transform.name.Equals ("Robt1")) {
					return;
				}

			}
			if (selected_level == 7) {

				if (transform.name.Equals ("Car_22 (1)") || transform.name.Equals ("Car_53 (1)")) {
					gsh.delayedInfoFromOtherCode ("You Lose!");
					gsh.level_fail_dailoug ();
					return;
				} else if (transform.name.Equals ("PlayerCar")) {
					gsh.delayedInfoFromOtherCode ("You Won!");
					gsh.EnableAIOnPlayerCar ();
					StartCoroutine (GetDelay (2f));
					return;
				}

			}
			if (selected_level == 8) {
				other.gameObject.SetActive (false);
				gsh.GetComponent<RobotTransformController> ().convertToTransform (true);
				gsh.KickBtn.SetActive (false);
				gsh.IntroRoboButton.SetActive (false);
			}


		}

		if (other.transform.name.Contains ("BustSpot")) {

			// The bust bar is visible only while this object is inside a BustSpot trigger.
			BustingFiller.SetActive (true);

		}

		if (other.transform.name.Contains ("RoboActivateSpot")) {
			other.gameObject.SetActive (false);
			if (selected_level == 5) {
				gsh.InitLevel5Routine ();
			}
		}


	}

	IEnumerator GetDelay(float delay ){

		yield return new WaitForSeconds (delay);

		gsh.LevelFinishPreEvent ();

	}

	void OnTriggerExit(Collider other){

		if (other.transform.name.Contains ("cp")) {

			if (checkPointOnce) {

				checkPointOnce = false;

			}

		}

		if (other.transform.name.Contains ("BustSpot")) {

			BustingFiller.SetActive (false);

		}
	}

	void OnTriggerStay(Collider other){

		if (other.transform.name.Contains ("BustSpot")) {

			if (BustingFiller.GetComponent<Image> ().fillAmount < 1f) {

				// At 0.25 per second the bar fills from empty in about four seconds of unbroken
				// contact.
				BustingFiller.GetComponent<Image> ().fillAmount += 0.25f * Time.deltaTime;

			}

			if (BustingFiller.GetComponent<Image> ().fillAmount == 1f) {

				// Hiding the spot stops further stay callbacks from it, so the finish event is
				// raised once for that spot.
				other.gameObject.SetActive (false);
				gsh.LevelFinishPreEvent ();

			}

		}

	}

	void OnCollisionEnter(Collision collision){

		// Either of two enemy cars can be rammed here; the branch returns, so the building check
		// below is skipped.
		if (selected_level == 1) {
			if (collision.transform.name.Equals ("Car_22")|| collision.transform.name.Equals("Car_53")) {
			
				if (hitOnce) {
					hitOnce = true;
					return;
				}
				

				hitVal += 0.5f;
				// The enemy bar loses 0.05 a quarter second after each hit; 20 hits take 1.0 off,
				// matching hitVal reaching 10.
				StartCoroutine (UpdateHealthDelayed ());
				CollisionsText.text = string.Empty;

				if( hitVal >= 10){
					
					// At 10 the enemy's AI and car controllers are switched off and its body
					// frozen, then this level's bust spot appears.
					collision.gameObject.GetComponent<RCC_AICarController> ().enabled = false;
					collision.gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;

					collision.gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

					BustSpotLvl1.SetActive(true);
					EnemyCarHealth.SetActive (false);

				}

				return;
			}
		}
		// Level 3 tracks a single enemy car and has no return, so the code can go on to the checks
		// below.
		if (selected_level == 3) {
			if (collision.transform.name.Equals ("Car_53")) {
				if (hitOnce) {
					hitOnce = true;
					return;
				}

				hitVal += 0.5f;
				CollisionsText.text = string.Empty;

				StartCoroutine (UpdateHealthDelayed ());

				if( hitVal >= 10){
					
					collision.gameObject.GetComponent<RCC_AICarController> ().enabled = false;
					collision.gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;

					collision.gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

					BustSpotLvl3.SetActive(true);
					EnemyCarHealth.SetActive (false);
					BustingFiller.SetActive (false);
				}
			}
		}

		if (selected_level == 6) {
			if (transform.name.Equals ("MyRobo")) {
				if (collision.transform.name.Equals ("Robt1")) {
					return;
				}
			}

		}

		if (selected_level == 9) {

			if (collision.transform.name.Equals ("Car_35")) {

				if (hitOnce) {
					hitOnce = true;
					return;
				}

				hitVal += 0.5f;
				StartCoroutine (UpdateHealthDelayed ());
				// Shows the running count, e.g. "3.5 / 10" after seven counted hits.
				CollisionsText.text = hitVal + " / 10";
				if (hitVal >= 10) {

					collision.gameObject.GetComponent<RCC_AICarController> ().enabled = false;
					collision.gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;

					collision.gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

					BustSpotLvl9.SetActive(true);
					EnemyCarHealth.SetActive (false);

				}

				return;
			}
		}



		// Any collider whose name contains Buildings costs the player car health through the level
		// controller.
		if (collision.transform.name.Contains ("Buildings")) {
			
			
			if (hitOnce) {
				hitOnce = true;
				return;
			}
			gsh.UpdatePlayerCarHealth ();
		}



	}

	void OnCollisionExit(Collision collision){

		if (selected_level == 1) {
			
			if (collision.transform.name.Equals ("Car_22")|| collision.transform.name.Equals("Car_53")) {

				hitOnce = false;
			
			}

		}
		if (selected_level == 3) {
			if (collision.transform.name.Equals ("Car_53")) {
				hitOnce = false;
			}
		}

		if (collision.transform.name.Equals ("Buildings")) {
			hitOnce = false;
		}
	}



	IEnumerator ConvertToRobotDelayed(){

		yield return new WaitForSeconds (2f);

		gsh.GetComponent<RobotTransformController> ().convertToTransform (true);
	}

	IEnumerator UpdateHealthDelayed(){

		yield return new WaitForSeconds (0.25f);

		EnemyCarHealth.GetComponent<Image> ().fillAmount -= 0.05f;

	}



	/// <summary>
	/// Shows the lap-two label at once, then after 0.5 s advances the lap, announces it, switches
	/// checkpoints to hide on touch and restarts their count from 0.
	/// </summary>
	IEnumerator UpdateCircuitDelayed(){

		CircCountText.text = "2 / 2";
		yield return new WaitForSeconds (0.5f);
		circuitCount += 1;
		gsh.delayedInfoFromOtherCode ("Lap 02.");
		destroyOnFinalCircuit = true;
		cpNow = 0;
	}



}
