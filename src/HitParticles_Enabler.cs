/*
 * Removes its own object two seconds after it starts, so each spawned hit effect cleans itself up.
 */
using UnityEngine;
using System.Collections;

public class HitParticles_Enabler : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		StartCoroutine (delayed_DestorySparks());

	}
	

	IEnumerator delayed_DestorySparks(){

		yield return new WaitForSeconds (2);

		Destroy (gameObject);
	}


}
