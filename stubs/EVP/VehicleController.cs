// Stand-in for EVP (a vehicle physics kit): VehicleController and Wheel; throttle drives the Rigidbody straight ahead.
using System;
using UnityEngine;

namespace EVP
{
    [Serializable]
    public class Wheel
    {
        public WheelCollider wheelCollider;
    }

    public class VehicleController : MonoBehaviour
    {
        public Wheel[] wheels = new Wheel[0];
        public float throttleInput, steerInput;

        public Transform centerOfMassPosition;
        public float centerOfMassHeightOffset;
        public float maxSpeedForward = 27.78f, tireFriction, antiRoll;
        public float aeroDownforce, aeroDrag;
        public float maxDriveForce, maxDriveSlip, driveForceToMaxSlip, forceCurveShape, maxSteerAngle = 35f, maxBrakeForce;
        public float driveBalance, tireFrictionBalance, aeroBalance;
        public float handlingBias, tractionControlRatio, brakeAssistRatio, steeringLimitRatio, steeringAssistRatio;

        /// <summary>
        /// Throttle only sets the velocity straight ahead, and steering and the tuning fields do
        /// nothing. EVP drives the car through its wheels.
        /// </summary>
        void Update()
        {
            if (throttleInput != 0)
                GetComponent<Rigidbody>().velocity = transform.forward * throttleInput * maxSpeedForward;
        }
    }
}
