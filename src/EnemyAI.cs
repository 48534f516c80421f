/*
 * Declares a script type with no fields or methods of its own.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
}
