/// <summary>
/// Connection lifecycle states: disconnected, connecting, connected, disconnecting, and
/// initializing application.
/// </summary>
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
