/*
 * Slides a dialog panel in from a randomly chosen screen side each time it is enabled, and on
 * request slides it out to a random side before deactivating it.
 */
using UnityEngine;

public class DialogAnimation : MonoBehaviour {

	void OnEnable(){
		playAnimation ();
	}

	void playAnimation(){
		
		// The integer Random.Range excludes 10000, so pos is 0 to 3; 0 falls to the last branch.
		int pos = Random.Range (1, 10000) % 4;
		// Centring first makes MoveFrom finish at the middle, tweening from the chosen side over
		// two seconds.
		gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
		if(pos == 1)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("x",0f, "time", 2f));
		}
		else if(pos == 2)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("y",0f, "time", 2f));
		}
		else if(pos == 3)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("y",Screen.height, "time", 2f));
		}
		else
		{
			iTween.MoveFrom(gameObject, iTween.Hash("x",Screen.width, "time", 2f));
		}

	}


	public void exitAnimation(){

		int pos = Random.Range (1, 10000) % 4;
		if(pos == 1)
		{
			// Twice the screen size puts the panel fully out of view; iTween calls hideObject on
			// this object when the 1.25 s move ends.
			iTween.MoveTo(gameObject, iTween.Hash("x",Screen.width*2, "time", 1.25f, "oncomplete", "hideObject"));
		}
		else if(pos == 2)
		{
			iTween.MoveTo(gameObject, iTween.Hash("y",-(Screen.height*2), "time", 1.25f, "oncomplete", "hideObject"));
		}
		else if(pos == 3)
		{
			iTween.MoveTo(gameObject, iTween.Hash("y",Screen.height*2, "time", 1.25f, "oncomplete", "hideObject"));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("x",-(Screen.width*2), "time", 1.25f, "oncomplete", "hideObject"));
		}
	}

	public void hideObject(){
		gameObject.SetActive (false);
	}
}
