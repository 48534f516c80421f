/*
 * While isfiring is on, each physics step casts a line from this object to its first child and, on
 * hitting an Enemy-tagged collider, schedules 1 damage 0.2 s later. Enable_laser and Disable_laser
 * are the button handlers. Disabling locks the pressed button for 2 s while the bar's animator
 * plays its off state, then hides and re-centres the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LaserGunFiringScript : MonoBehaviour {

        public LineRenderer LaserLine;
        RaycastHit outhit;
		public bool isfiring;
		public GameObject Laserbar;
         
          void FixedUpdate ()
              {
              if(isfiring)
              {
             if (Physics.Linecast (gameObject.transform.position, transform.GetChild (0).position, out outhit)) {
              print ("tag  with " + outhit.collider.gameObject.tag);
             
              if (outhit.collider.gameObject.tag == "Enemy") {
                       print ("Clliding with "+outhit.collider.gameObject.tag);
                      
                   // A new delayed hit is scheduled on every physics step in which the line
                   // touches an enemy, so damage follows the fixed timestep rate, e.g. 50 per
                   // second at a 0.02 s step.
                   StartCoroutine(StartFiring(outhit.collider.gameObject));
                 }
            }
                  
                  Debug.DrawLine(transform.position, transform.GetChild(0).position, Color.red);
                 
             }
           
             }

	public void Enable_laser(GameObject button){
			isfiring=true;
		
		Laserbar.SetActive(true);
		Laserbar.GetComponent<Animator>().SetBool("IsOn",true);
             }

	 public void Disable_laser(GameObject button)
             {
       
        
		isfiring=false;
		Laserbar.GetComponent<Animator>().SetBool("IsOn",false);
			Laserbar.GetComponent<Animator>().SetBool("IsOff",true);
			button.GetComponent<Button>().interactable =false;
			StartCoroutine(Disable_laserbar(button));

             }
             IEnumerator StartFiring(GameObject EnemyObject)
             {
                 yield return new WaitForSeconds(0.2f);
                 // The enemy may be destroyed during the 0.2 s wait, hence the null check.
                 if (EnemyObject != null) EnemyObject.GetComponent<HealthManager>().applyDamage(1);
             }


	IEnumerator Disable_laserbar(GameObject button)
	{
		Laserbar.GetComponent<Animator>().SetBool("IsOff",true);
	yield return new WaitForSeconds(2);
		button.GetComponent<Button>().interactable =true;	
		Laserbar.SetActive(false);
		Laserbar.transform.localPosition = new Vector3(0 ,0, 0);
		
	}
}
