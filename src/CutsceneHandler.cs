using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// Intro character that patrols waypoints while facing lookAtTarget, then kicks the player car
/// upward and brings up the gameplay canvases.
/// </summary>
public class CutsceneHandler : MonoBehaviour {
	
	private Gameplay_Script_Handler gamePlay;
	private NavMeshAgent nav;                       // Reference to the nav mesh agent.
	private Animation ani;
	public Transform[] patrolWayPoints;               // An array of transforms for the patrol route.
	public bool isPatrolling;
	public float patrolSpeed = 2f;
	public float atTargetWaitTime = 3f;                 // The amount of time to wait when the last waypoint is reached.

	private int wayPointIndex;                          // The index of the waypoint the zombie is currently patrolling to.
	private float waitAtTargetTimer;                // A timer for the player wait time.

	public float Force;
	public float Radius;
	public float Power;
	public float upwardslift;
	public Vector3 explosionPos;

	public Transform lookAtTarget;

	public GameObject Rcc_canvas;
	public GameObject GP_canvas;

	void Awake () 
	{
		GP_canvas.SetActive (false);
		// Requires a scene object named "Gameplay_Script" with a Gameplay_Script_Handler.
		gamePlay = GameObject.Find("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
		nav = GetComponent<NavMeshAgent>();
		ani = GetComponent<Animation>();

		nav.enabled = false;

		// Patrolling needs at least two waypoints; otherwise the character stays idle with the
		// agent off.
		if (patrolWayPoints.Length > 1)
		{

				
			nav.enabled = true;

			// Zero stopping distance means a waypoint counts as reached only at remainingDistance
			// 0.
			nav.stoppingDistance = 0f;
			isPatrolling = true;
			InitAgent();

		}
		else{
			
			ani.CrossFade ("Idle");
			nav.enabled = false;
		
		}
	}
	void FixedUpdate () {

		if (isPatrolling) {
			Patrol ();
		}

		// Runs every physics step, overriding the agent's own facing.
		transform.LookAt (lookAtTarget);

	}

	void InitAgent(){
		
		nav.speed = patrolSpeed;
	
		SetNextTarget ();

		WalkOrRun (false);

	}


	private void Patrol ()
	{
		
		// If the agent has reached it's target . . .
		if (nav.remainingDistance <= nav.stoppingDistance)
		{
			

			if (!ani.IsPlaying ("Idle")) {
				ani.CrossFade ("Idle");
			}
			
			// Increment the timer and if it has reached the wait time . . .
			waitAtTargetTimer += Time.deltaTime;
			if (waitAtTargetTimer > atTargetWaitTime)
			{
				// . . . reset the timer, increment and store the new waypoint . . .
				waitAtTargetTimer = 0f;
				// Wraps around, e.g. with 3 waypoints the order is 0,1,2,0.
				wayPointIndex = (wayPointIndex + 1) % patrolWayPoints.Length;

				// . . . and set the next target.
				SetNextTarget ();
			}
		}
		else{

			if (ani.IsPlaying ("Idle")) {

				WalkOrRun (false);

			}

		}
	}

	/// <summary>
	/// isRun is ignored; this always sets speed 6 and the running animation.
	/// </summary>
	void WalkOrRun(bool isRun){

		nav.enabled = true;

		patrolSpeed = 6;
		ani.CrossFade ("runing");

		nav.speed = patrolSpeed;

	}

	private void SetNextTarget ()
	{

		nav.destination = patrolWayPoints[wayPointIndex].position;

	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == "PlayerCar") {

			isPatrolling = false;
			nav.Stop (true);
			patrolSpeed = 0;
			ani.CrossFade ("Kick");
			StartCoroutine (ApplyForce (other.gameObject));

			Rcc_canvas.SetActive (true);
			GP_canvas.SetActive (true);
		}

	}

	/// <summary>
	/// The 1.1 second wait lets the kick animation reach its hit before the push.
	/// </summary>
	IEnumerator ApplyForce(GameObject othergameobject){

		yield return new WaitForSeconds (1.1f);
		othergameobject.GetComponent<Rigidbody> ().AddRelativeForce(Vector3.up * Power);

	}
}
