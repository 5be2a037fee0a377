/// <summary>
/// Byte-backed receiver groups: Others at zero, All at one, MasterClient at two.
/// </summary>
public enum ReceiverGroup : byte
{
	Others,
	All,
	MasterClient
}
