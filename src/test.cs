/*
 * Switches a car's networking, progress tracking, audio and effects components on or off together,
 * locating the car on first use and caching it for later calls.
 */
using UnityEngine;

public class test : MonoBehaviour
{
	public void ToggleCar(bool on)
	{
		// Looked up only once, as the object of whatever PhotonView FindObjectOfType returns;
		// later calls reuse the cached field.
		if (this.car == null)
		{
			this.car = FindObjectOfType<PhotonView>().gameObject;
		}
		this.car.GetComponent<PhotonTransformView>().enabled = on;
		this.car.GetComponent<PhotonView>().enabled = on;
		this.car.GetComponent<MPCarHandler>().enabled = on;
		this.car.GetComponent<RpcHandler>().enabled = on;
		this.car.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = on;
		this.car.GetComponent<EVP.VehicleAudio>().enabled = on;
		this.car.GetComponent<EVP.VehicleTireEffects>().enabled = on;
		this.car.GetComponent<EVP.VehicleVisualEffects>().enabled = on;
		this.car.GetComponent<PhotonTransformView>().enabled = on;
		// Interpolation is set to None in both cases, whether on is true or false.
		this.car.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Filled lazily by ToggleCar; Start leaves it unset.
	/// </summary>
	private GameObject car;
}
