// Plain stand-in for the Simple Waypoint System asset: while enabled, the walker runs along its
// waypoints in order at its speed, and stops at the last one.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints;
        public float speed = 5;
        int next;

        void Update()
        {
            if (next >= waypoints.Length) return;
            Vector3 ahead = waypoints[next].position - transform.position;
            float step = speed * Time.deltaTime, left = ahead.magnitude;
            if (left <= step) transform.position = waypoints[next++].position;
            else transform.position += ahead * (step / left);
        }
    }
}
