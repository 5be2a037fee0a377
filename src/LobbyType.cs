/// <summary>
/// Byte-backed lobby types, where SqlLobby is two and AsyncRandomLobby follows as three.
/// </summary>
public enum LobbyType : byte
{
	Default,
	SqlLobby = 2,
	AsyncRandomLobby
}
