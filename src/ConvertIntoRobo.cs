/*
 * Switches the robot controller into its transformed state whenever this trigger meets an object
 * tagged EnemyArea.
 */
using UnityEngine;

public class ConvertIntoRobo : MonoBehaviour {

	public RobotTransformController RobotTransform_Controller;

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "EnemyArea") {
			RobotTransform_Controller.convertToTransform (true);
		}
	}
}
