/// <summary>
/// Vehicle classes, where C is zero, B one and A two.
/// </summary>
public enum VehicleClass
{
	C,
	B,
	A
}
