/*
 * Steers an AI car toward the target of its waypoint tracker and holds full throttle once the race
 * has started. Before the start it holds zero throttle.
 */
using EVP;
using UnityEngine;
using UnityStandardAssets.Utility;

public class AIController : MonoBehaviour
{
    VehicleController vehicle;
    WaypointProgressTracker tracker;

    void Awake()
    {
        vehicle = GetComponent<VehicleController>();
        tracker = GetComponent<WaypointProgressTracker>();
    }

    void Update()
    {
        // Another player's car has no controller left, only its look.
        if (vehicle == null)
            return;
        vehicle.throttleInput = GameData.RaceStarted ? 1 : 0;
        Transform target = tracker.target;
        if (target != null)
        {
            Vector3 direction = target.position - transform.position;
            // Vector3.Angle is unsigned (0 to 180), so the sign of the dot product with the car's
            // right side makes a target on the right positive and one on the left negative.
            float angle = Vector3.Angle(transform.forward, direction) * Mathf.Sign(Vector3.Dot(transform.right, direction));
            // Scaled to the steer range and clamped. For example, with a maximum of 35, a target
            // 17.5 degrees right gives 0.5, and one 90 degrees right gives 1.
            vehicle.steerInput = Mathf.Clamp(angle / vehicle.maxSteerAngle, -1, 1);
        }
    }

    void OnDisable()
    {
        if (vehicle != null)
        {
            // Zero throttle when disabled, so the car does not keep accelerating on its last
            // input.
            vehicle.throttleInput = 0;
        }
    }
}
