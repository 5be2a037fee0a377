/// <summary>
/// View synchronization modes: off, reliable delta-compressed, unreliable, and unreliable on
/// change.
/// </summary>
public enum ViewSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable,
	UnreliableOnChange
}
