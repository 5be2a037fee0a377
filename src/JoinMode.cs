/// <summary>
/// Byte-backed join modes: default, create if missing, join or rejoin, and rejoin only.
/// </summary>
public enum JoinMode : byte
{
	Default,
	CreateIfNotExists,
	JoinOrRejoin,
	RejoinOnly
}
