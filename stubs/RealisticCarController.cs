// Plain stand-in for the Realistic Car Controller asset. The stand-in car has no drivetrain: its
// speed (km/h) is what the host sets; enabling or disabling a controller holds or frees the car.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

public class RCC_AICarController : MonoBehaviour { }

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 currentCarController;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public int controllerType;
    public void ChangeController(int type) { controllerType = type; }
}

public class RCC_Camera : MonoBehaviour
{
    public int cameraMode, cameraModes = 4;
    public void ChangeCamera()
    {
        cameraMode = (cameraMode + 1) % cameraModes;
        Engine.Log("camera " + name + ": mode " + cameraMode);
    }
}
