/*
 * Tracks one object's health, reduces it through damage calls, updates a fill image as a fraction
 * of the starting health, and runs a single death sequence. die plays a sound and the dead
 * animation. It reports a player death as a level failure after 2 s, reports an enemy death
 * through its EnemyShooting_AI's player, and destroys non-player objects after 2.5 s. The enemy
 * damage path also counts down the Gameplay_Script enemy total and asks for the level-complete
 * dialogue at zero. Once die sets isCallOnce, LateUpdate and both damage paths do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour {

	public float totalHealth;
	
	public AudioClip dieSound;
	public bool once,explosionDamageOnce,applyingDamage, damageDelay,isPlayer;
	public bool isDead;
	public bool onceDead;
	public bool onceFail;
	public GameObject damageImage;
	private float MAxHealth;
	
	public Image HealthFiller;
	public GameObject player;
	public Gameplay_Script_Handler gsh;

	public Image EnemyHealthFiller;

	bool oneLoop;
	bool isCallOnce;
	void Awake(){
		
		// The inspector's starting health becomes the full-bar reference: with 100 at start and 40
		// left, the fill is 0.4.
		MAxHealth = totalHealth;
		
		gsh = GameObject.Find("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
	}
	void LateUpdate () {
		if (!isCallOnce) {
			// Only health strictly below zero triggers death here; exactly 0 waits for the next
			// damage call, which then takes that call's else branch.
			if (totalHealth < 0 && !once) {
				once = true;
				die ();
			}

			// While damage is being applied and the delay flag is on, the overlay's alpha rises by
			// 0.001 each frame; once both flags are off, it is made transparent and hidden.
			if (damageImage != null && applyingDamage && damageDelay) {
				damageImage.GetComponent<Image> ().color = new Color (damageImage.GetComponent<Image> ().color.r, damageImage.GetComponent<Image> ().color.g, damageImage.GetComponent<Image> ().color.b, damageImage.GetComponent<Image> ().color.a + 0.001f);
			} else if (damageImage != null && !applyingDamage && !damageDelay) {
			
				StopCoroutine ("delayed_Damage");
		
				damageImage.GetComponent<Image> ().color = new Color (damageImage.GetComponent<Image> ().color.r, damageImage.GetComponent<Image> ().color.g, damageImage.GetComponent<Image> ().color.b, 0);
				damageImage.SetActive (false);
			}
		}
	}

	IEnumerator delayed_DamageImage_DeActivate(){
		yield return new WaitForSeconds (2);
		damageDelay = false;
	}
		IEnumerator delayed_Damage(){

		
		if (applyingDamage) {
			damageDelay = true;
			
			yield return new WaitForSeconds (2);
			damageDelay = false;
			
			StartCoroutine (delayed_Damage());

		} else {
			damageDelay = false;
			yield return new WaitForSeconds (.01f);
		}

	
	}
	public void UpdateHealth(){
		if (HealthFiller != null) {
			HealthFiller.fillAmount = totalHealth / MAxHealth;
		}
	}
	public void UpdateHealthEnemy(){
		if (EnemyHealthFiller != null) {
			EnemyHealthFiller.fillAmount = totalHealth / MAxHealth;
		}
	}
	public void applyDamage(float damageAmount){
		if (!isCallOnce) {
			
			// Damage is only subtracted while health is above zero, so one large hit can go well
			// below. For example, 10 minus 300 leaves -290 for LateUpdate to act on.
			if (totalHealth > 0) {
				totalHealth -= damageAmount;
				// Only the player's filler is refreshed here; enemies use applyDamageEnemy.
				if (transform.CompareTag ("Player")) {
					UpdateHealth ();
				}
				applyingDamage = true;
			} else {
				if (!onceDead) {
					onceDead = true;
					die ();
				}
			}
		}
	}


	public void applyDamageEnemy(float damageAmount){
		if (!isCallOnce) {
			
			if (totalHealth > 0) {
				totalHealth -= damageAmount;
				UpdateHealthEnemy ();

				applyingDamage = true;
				// A hit past zero kills at once through the branch below, which counts the enemy.
				if (totalHealth < 0) applyDamageEnemy (0);
			} else {
				// onceDead keeps the enemy count from dropping twice for the same object.
				if (!onceDead) {
					onceDead = true;
					if (EnemyHealthFiller != null) EnemyHealthFiller.fillAmount = 1;
					die ();
					gsh.totalEnemiesLvl11--;
					gsh.UpdateEnemyCountLvl11 (gsh.totalEnemiesLvl11);

					// For Dialogues
					if (gsh.totalEnemiesLvl11 == 0) {
					
						gsh.level_complete_dailoug ();

					}


				}
			}
		}
		
	}
	void die(){

		// isCallOnce makes the whole sequence run once and then stops LateUpdate and both damage
		// methods.
		if (!isCallOnce) {
			isCallOnce = true;
		
			// The death clip does not interrupt a sound that is already playing, and it needs an
			// AudioSource on the object.
			if (dieSound != null && !GetComponent<AudioSource> ().isPlaying) {
			
					GetComponent<AudioSource> ().clip = dieSound;
					GetComponent<AudioSource> ().Play ();
			}
		
			// The failure and enemy reports below only happen when the object has an Animation
			// that is not already playing dead.
			if (GetComponent<Animation> () != null && !GetComponent<Animation> ().IsPlaying ("dead")) {
			
				GetComponent<Animation> ().Play ("dead");
				if (gameObject.CompareTag ("Player") && !onceFail) {
					onceFail = true;
					isDead = true;
					StartCoroutine (ShowLevelfailDialog());
				}

				if (!gameObject.CompareTag ("Player") ) {

					// Non-player objects reaching this line need an EnemyShooting_AI whose player
					// has a RobotController.
					GetComponent<EnemyShooting_AI> ().player.GetComponent<RobotController> ().gamePlay.EnemyDecrese () ;
					isDead = true;
				}

			}
			StartCoroutine (delayedDestroy ());
		}
	}
	IEnumerator ShowLevelfailDialog(){
		yield return new WaitForSeconds (2f);
		gsh.level_fail_dailoug ();
	
	}

	public void explosionDamage(float damageAmount){

		// At most one explosion hit counts per 3 s: a second blast 1 s after the first deals
		// nothing.
		if (!explosionDamageOnce) {
			explosionDamageOnce = true;
			applyDamage (damageAmount);
			StartCoroutine (delayedExplosion_Disabler());

		}
		
	}

	IEnumerator delayedExplosion_Disabler(){
		
		yield return new WaitForSeconds (3);
		
		explosionDamageOnce = false;
		
	}

	IEnumerator delayedDestroy(){
		
		yield return new WaitForSeconds (2.5f);

		// The player is never destroyed here, so its object stays in place for the failure
		// dialogue.
		if (!isPlayer) {
			applyingDamage = false;
			Destroy (gameObject);
		}
	}
}
