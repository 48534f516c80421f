/*
 * Handles the rocket button's cooldown. A click empties the button's fill, disables it, shows its
 * overlay and a blinking text, plays the launch sound and spawns the rocket 1 s later. Update
 * refills the fill by 0.009 per frame, about 111 frames, then restores the button and stops the
 * blinking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class LauncherMechanics_Handler : MonoBehaviour {

	public GameObject rocketSpawn_Point;
	public GameObject launcherButton;
	public GameObject rocket;
	public bool wasFired;
	public bool onceCall;
	public AudioSource fireRocket;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		if(wasFired){

		launcherButton.GetComponent<Image>().fillAmount += 0.009f;

		}

		if (wasFired && launcherButton.GetComponent<Image>().fillAmount > 0.99f && onceCall) {
			
			onceCall = false;
			wasFired = false;
			launcherButton.transform.GetChild (0).gameObject.SetActive (false);
			launcherButton.GetComponent<Image> ().fillAmount = 1;
			launcherButton.GetComponent<Button>().interactable = true;
			// Stopping by name works because the blinking coroutine is started, and restarts
			// itself, by its string name.
			StopCoroutine("delayed_TextON_OFF");
		}
	}

	public void rocketLauncher_Clicked(){

		wasFired = true;
		onceCall = true;
		
		launcherButton.GetComponent<Image> ().fillAmount = 0;
		launcherButton.transform.GetChild (0).gameObject.SetActive (true);

		launcherButton.GetComponent<Button>().interactable = false;

		StartCoroutine ("delayed_TextON_OFF");
		StartCoroutine(delayedRocketFire());

	}

	IEnumerator delayedRocketFire(){
		fireRocket.Play ();
		yield return new WaitForSeconds (1f);
		// The rocket spawns with the prefab's own rotation, not the spawn point's.
		Instantiate (rocket,rocketSpawn_Point.transform.position,rocket.transform.rotation);
	}

	IEnumerator delayed_TextON_OFF(){

		launcherButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		yield return new WaitForSeconds (2);
		launcherButton.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
		yield return new WaitForSeconds (1);
		StartCoroutine ("delayed_TextON_OFF");
	}
}
