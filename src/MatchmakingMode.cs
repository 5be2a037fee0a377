/// <summary>
/// Byte-backed matchmaking modes: FillRoom, SerialMatching and RandomMatching, numbered zero to
/// two.
/// </summary>
public enum MatchmakingMode : byte
{
	FillRoom,
	SerialMatching,
	RandomMatching
}
