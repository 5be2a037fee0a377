/*
 * An asset of car tuning values: centre of mass, speed, grip, aerodynamics, drive, steering,
 * braking, assists, spring arrays, turbo dump volume and angular drag.
 */
using UnityEngine;

public class VehiclePreset : ScriptableObject
{
    public Transform cogPosition;
    public float cogHeight;
    public float MaxSpeed, TireFriction, AntiRoll;
    public float AerodynamicDownforce, AerodynamicDrag;
    public float MaxDriveForce, MaxDriveSlip, DriveForceToMaxSlip, ForceCurveShape, MaxSteerAngle, MaxBrakeForce;
    public float DriveBalance, TireFrictionBalance, AerodynamicsBalance;
    public float HandlingBias, TractionControl, BrakeAssist, SteerLimit, SteerAssist;
    public float[] SpringHeight, SpringDamping, SpringForce;
    public float TurboDumpVolume;
    public float AngularDrag;
}
