/// <summary>
/// Server kinds: MasterServer, GameServer and NameServer, numbered zero to two.
/// </summary>
public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
