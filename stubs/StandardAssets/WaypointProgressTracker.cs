// Stand-in for Unity Standard Assets (sample scripts): WaypointProgressTracker counts the distance its object travels.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        public Transform target;
        public float progressDistance;
        Vector3 lastPosition;

        void Start()
        {
            lastPosition = transform.position;
        }

        void Update()
        {
            progressDistance += (transform.position - lastPosition).magnitude;
            lastPosition = transform.position;
        }
    }
}
