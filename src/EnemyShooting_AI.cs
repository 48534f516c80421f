/*
 * Holds only the player object, which GameplayScene's Enemy builder sets to MyRobo.
 */
using UnityEngine;

public class EnemyShooting_AI : MonoBehaviour {

    public GameObject player;
}
