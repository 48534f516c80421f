// Plain stand-in for the CN Controls asset (an on-screen joystick): the stick holds the
// "Horizontal" and "Vertical" axes, the host moves it, and releasing it puts both back to 0.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        // How the host's player pushes the stick.
        public void Move(string axisName, float value) { CnInputManager.axes[axisName] = value; }

        public void OnPointerUp(PointerEventData eventData)
        {
            CnInputManager.axes["Horizontal"] = 0;
            CnInputManager.axes["Vertical"] = 0;
        }
    }
}
