/*
 * Holds a health number and the handler that GameplayScene assigns, with no behaviour.
 */
using UnityEngine;

public class RobotController : MonoBehaviour {

    public int currentHealth;
    public Gameplay_Script_Handler gamePlay;
}
