using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Cycles random hints from hint_data every 2 seconds when hints are enabled.
/// </summary>
public class Hint_Populate_Data : MonoBehaviour {
	
	public string[] hint_data;
	 public int display_hintNumber;
	public int previousHint;
	
	public static bool enableHints;
	
	
	// Use this for initialization
	void Start () {
		if (enableHints) {
			previousHint = -1;
			StartCoroutine (showHint());
		}
	}
	

	IEnumerator showHint(){
		// A repeat of the previous hint is redrawn immediately, unless it is the only hint.
		display_hintNumber = Random.Range(0,hint_data.Length);
		if (display_hintNumber != previousHint || hint_data.Length == 1) {
			GetComponent<Text> ().text = "Hint: " + hint_data [display_hintNumber];
			previousHint = display_hintNumber;
			yield return new WaitForSeconds (2);
			StartCoroutine (showHint());
		
		} else {
			StartCoroutine (showHint());
		}
	}
}
