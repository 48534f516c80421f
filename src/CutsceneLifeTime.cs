/*
 * Hides the canvas and controls, shows the cutscene objects for Delay_time seconds, then hides the
 * cutscene and turns on the gameplay objects, canvas and controls together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneLifeTime : MonoBehaviour {
	public GameObject GamePlayStuff;
	public GameObject CutSceneStuff;
	public GameObject Canvas_stuff;
	public GameObject controls;

	public float Delay_time;

	public GameObject player_car;
	// Use this for initialization
	void Start () {
		Canvas_stuff.SetActive (false);
		controls.SetActive (false);
		StartCoroutine (Disable_cutsceneStuff ());
	}

	IEnumerator Disable_cutsceneStuff(){

		CutSceneStuff.SetActive (true);
		yield return new WaitForSeconds (Delay_time);
		Canvas_stuff.SetActive (true);
		controls.SetActive (true);
		CutSceneStuff.SetActive (false);
		GamePlayStuff.SetActive (true);

	}

}
