using UnityEngine;

/// <summary>
/// Sits beside Gameplay_Script_Handler and swaps the player's car and robot where the one shown
/// stands.
/// </summary>
public class RobotTransformController : MonoBehaviour {

    public void convertToTransform(bool toRobot) {
        Gameplay_Script_Handler gsh = GetComponent<Gameplay_Script_Handler>();
        GameObject from = toRobot ? gsh.playerCar : gsh.MyRobot;
        GameObject to = toRobot ? gsh.MyRobot : gsh.playerCar;
        if (to.activeSelf) return;

        to.transform.position = from.transform.position;
        to.transform.rotation = from.transform.rotation;
        from.SetActive(false);
        to.SetActive(true);

        if (toRobot)
            gsh.HideRCCControlsForRobotLevels();
        else
            gsh.ShowRCCControlsForRobotLevels();
    }
}
