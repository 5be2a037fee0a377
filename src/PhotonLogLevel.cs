/// <summary>
/// Logging verbosity levels, rising from ErrorsOnly through Informational to Full.
/// </summary>
public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}
