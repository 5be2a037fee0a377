/// <summary>
/// Ownership options: Fixed, Takeover and Request, numbered zero to two.
/// </summary>
public enum OwnershipOption
{
	Fixed,
	Takeover,
	Request
}
