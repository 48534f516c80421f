using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Removes or hides its object a set time after each enable.
/// </summary>
public class DisableMe : MonoBehaviour {
	public bool destroy = true;
	public float time = 2f;
	// Use this for initialization
	void Start () {

	}

	void OnEnable(){
		// Runs on every enable, so a pooled object restarts its timer each time it is shown.
		StartCoroutine (Disable ());	
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator Disable(){
		yield return new WaitForSeconds (time);
		if(destroy)
			Destroy (gameObject);
		else
			gameObject.SetActive (false);
	}
}
