/// <summary>
/// Menu screens, from vehicle selection through tuning and loading to connection and multiplayer.
/// </summary>
public enum MenuState
{
	VehicleSelector,
	Customize,
	Tuning,
	TrackSelector,
	Loading,
	Connection,
	Multiplayer
}
